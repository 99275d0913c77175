using UnityEngine;
using pumpkin.swf;
using pumpkin.display;

/// <summary>
/// Places one scale-nine clip on the overlay stage and pushes the inspector scale and position
/// values onto it every frame.
/// </summary>
public class Scale9ExampleBehaviour : MonoBehaviour
{
	private Scale9MovieClip scale9Mc;
	private pumpkin.display.MovieClip timelineScale9Mc;
	
	public float x = 220;
	public float y = 350;

	public float scaleX = 1f;
	public float scaleY = 1f;

	private void Start()
	{
		scale9Mc = new Scale9MovieClip("uniSWF/Examples/Extra examples/Custom Scale9/swf/scale9Example.swf:ButtonSliceExample1");
		MovieClipOverlayCameraBehaviour.instance.stage.addChild(scale9Mc);

		//Example of loading movie clip as a custom class via global instance config
		MovieClipPlayer.registerGlobalLinkage("ButtonSliceExample1", typeof(Scale9MovieClip));

		//Example of using movieclip timeline to create scale9 child
		timelineScale9Mc = new pumpkin.display.MovieClip("uniSWF/Examples/Extra examples/Custom Scale9/swf/scale9Example.swf:TimelineUseCaseExample");
		MovieClipOverlayCameraBehaviour.instance.stage.addChild(timelineScale9Mc);
	}

	/// <summary>
	/// Values are reapplied each frame, so inspector edits made while playing take effect
	/// immediately.
	/// </summary>
	private void Update()
	{
		scale9Mc.scaleX = scaleX;
		scale9Mc.scaleY = scaleY;

		scale9Mc.x = x;
		scale9Mc.y = y;
	}
}
