using System.Text.RegularExpressions;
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

	[Fact]
	public void RunnerReversesOnClickRespawnsRocksForPointsAndScrollsTheBackground()
	{
		string output = Example.Run("game", "click", "frames 1", "show", "send rocha OnBecameInvisible", "frames 1", "send rocha OnBecameInvisible", "frames 1", "show");
		Assert.Contains("Rigidbody2D velocity (-3, 0)", output);
		Assert.Single(Regex.Matches(output.Substring(output.LastIndexOf("player")), @"rocha \(8, -2, 0\)\n  Rigidbody2D velocity \(0, 0\) drag [123]\n"));
		Assert.Contains("Text \"2\"", output);
		Assert.Contains("_MainTex offset (0.015, 0)", output);
	}

	[Fact]
	public void RunnerEndsOnSpikeContactOrRockTrigger()
	{
		string gameOver = "gameover (0, 0, 0)\n  gameover\nGUI: \n";
		string output = Example.Run("game", "send player OnCollisionEnter2D rocha", "show", "send player OnCollisionEnter2D espinho", "show");
		Assert.EndsWith("\n" + gameOver, output);
		Assert.Contains("espinho", output);
		Assert.EndsWith("\n" + gameOver, "\n" + Example.Run("game", "send player OnTriggerEnter2D rocha", "show"));
	}
}
