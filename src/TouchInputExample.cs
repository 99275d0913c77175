using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.ui;
using pumpkin.text;

/*
 * Simple integration example for how to force all inputs to trigger 
 * native soft keyboard on touch
 * */
public class TouchInputExample : TouchInputHelper
{
	private Stage stage;

	/// <summary>
	/// Centres the clip on the stage, then pins it 100 units from the top.
	/// </summary>
	private void Start()
	{
		Stage stage = MovieClipOverlayCameraBehaviour.instance.stage;
		MovieClip mc = new MovieClip("uniSWF/Examples/Extra examples/Touch keyboard integration/swf/touchInputExample.swf:Root");

		stage.addChild(mc);
		ScreenUtils.center(stage, mc);
		mc.y = 100;

		//add focus events method, there are callbacks from Stage and the class can be customised for
		//textinputs inside child swf clips.
		listenForAllFocusEvents(stage);
	}
}
