using Xunit;

public class JobTests
{
	[Fact]
	public void CSharpEventsReachEachListenerOnce()
	{
		Assert.Equal("onComplete() fired\nonMouseDown() fired stageX:0, stageY:0\n", Example.Run("CSharpEvents", "frames 3"));
	}

	[Fact]
	public void PlayerIsClampedIntoLimitSpaceWithHeightFree()
	{
		string output = Example.Run("PlayerBehaviour", "set player position 10 1 -7", "frames 1", "show", "set player position -8 4 2", "frames 1", "show");
		Assert.Contains("player (5, 1, -3)", output);
		Assert.Contains("player (-5, 4, 2)", output);
	}
}
