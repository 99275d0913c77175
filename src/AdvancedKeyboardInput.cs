using UnityEngine;

using pumpkin.swf;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.logging;

/// <summary>
/// Logs key events from the stage and shows how to fire key events from code when default keyboard
/// handling is off.
/// </summary>
public class AdvancedKeyboardInput : MonoBehaviour
{
	private Stage stage;

	private void Start()
	{
		pumpkin.logging.Logger.instance.log(10, "Type to trigger key events");

		stage = MovieClipOverlayCameraBehaviour.instance.stage;

		//ignore default input handling since custom handling is required for callback
		MovieClipOverlayCameraBehaviour.instance.enableKeyboard = false;

		//Track input from key events
		stage.addEventListener(KeyboardEvent.KEY_DOWN, delegate(CEvent e) {
			KeyboardEvent kbe = e as KeyboardEvent;
			// Reads charString[0], so an empty charString would throw here.
			pumpkin.logging.Logger.instance.log(10, "KEY_DOWN: " + kbe.charString + ", charCode:" + (int)kbe.charString[0] + ", controlKey: " + kbe.controlKey);
		}); 

		stage.addEventListener(KeyboardEvent.KEY_UP, delegate(CEvent e) {
			KeyboardEvent kbe = e as KeyboardEvent;
			pumpkin.logging.Logger.instance.log(10, "KEY_UP: " + kbe.charString + ", charCode:" + (int)kbe.charString[0] + ", controlKey: " + kbe.controlKey);
		});
	}

	private void Update()
	{
		foreach(char c in Input.inputString)
		{
			injectKeyEvent(c.ToString(), KeyboardEvent.KEY_DOWN);
			injectKeyEvent(c.ToString(), KeyboardEvent.KEY_UP);
		}
	}

	/*
	 * Example of how to trigger key events directly via code
	 */
	public void injectKeyEvent(string charString, string eventType)
	{
		// The event bubbles and cannot be cancelled.
		KeyboardEvent ke = new KeyboardEvent(eventType, true, false);

		// handle special properties, e.g. check for ctrl keys
		ke.controlKey = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

		// Sends the event to the focused object if there is one, otherwise to the stage, just like
		// a real key press.
		ke.charString = charString;

		if(stage.focus != null)
		{
			stage.focus.fireEvent(ke);
		}
		else
		{
			stage.fireEvent(ke);
		}
	}
}
