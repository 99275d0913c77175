/*
 * Opens the device touch keyboard when a TextField gains focus and mirrors the typed text back
 * into that field. Focus events arrive either from the stage, which sees events bubbled up from
 * any field, or from single fields bound with bindTextFieldTouchInputEvents. Update is skipped in
 * the editor. Otherwise it copies keyboard.text into activeInput each frame and, once the keyboard
 * is done, clears it and the stage focus. Focus-out drops both references, so copying stops.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/*
 * Simple integration example for how to force all inputs to trigger 
 * native soft keyboard on touch
 * */
public class TouchInputHelper : MonoBehaviour
{
	private TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default;
	private TouchScreenKeyboard keyboard;
	private string lastTxt;
	private TextField activeInput;
	private bool forceFocusNextFrame;

	private Stage stageRef;

	public void listenForAllFocusEvents(Stage stage)
	{
		stageRef = stage;
		stage.addEventListener(FocusEvent.FOCUS_IN, onTouchKeyboardFocusIn);
		stage.addEventListener(FocusEvent.FOCUS_OUT, onTouchKeyboardFocusOut);
	}

	/// <summary>
	/// Removes the same handler references that listenForAllFocusEvents added.
	/// </summary>
	private void OnDestroy()
	{
		if(stageRef != null)
		{
			stageRef.removeEventListener(FocusEvent.FOCUS_IN, onTouchKeyboardFocusIn);
			stageRef.removeEventListener(FocusEvent.FOCUS_OUT, onTouchKeyboardFocusOut);
		}
	}

	public void bindTextFieldTouchInputEvents(TextField txt)
	{
		txt.addEventListener(FocusEvent.FOCUS_IN, onTouchKeyboardFocusIn);
		txt.addEventListener(FocusEvent.FOCUS_OUT, onTouchKeyboardFocusOut);
	}
	
	protected void onTouchKeyboardFocusIn(CEvent e)
	{
		// Uses target, because stage listeners see the bubbled event.
		TextField txt = e.target as TextField;

		if(txt != null)
		{
			handleTouchKeyboardFocusIn(txt);
		}
	}

	protected void handleTouchKeyboardFocusIn(TextField txt)
	{
		string str = txt.text;
		lastTxt = str;

		keyboard = TouchScreenKeyboard.Open(str, keyboardType);
		activeInput = txt;
	}
	
	protected void onTouchKeyboardFocusOut(CEvent e)
	{
		TextField txt = e.target as TextField;

		if(txt != null)
		{
			handleTouchKeyboardFocusOut(txt);
		}
	}

	protected void handleTouchKeyboardFocusOut(TextField txt)
	{
		// Clearing keyboard here is what stops Update from writing into a field that has lost
		// focus.
		if(keyboard != null && keyboard.active)
			forceFocusNextFrame = true;

		activeInput = null;
		keyboard = null;
	}
	
	private void Update()
	{
		if(Application.isEditor)
			return;
		
		//update framework input system to trigger events bubbling.
		if(keyboard != null)
		{
			activeInput.text = keyboard.text;
			
			if(keyboard.done == true)
			{
				keyboard = null;
				// stageRef is set only by listenForAllFocusEvents, so that call must come first
				// for a finished keyboard to clear stage focus.
				stageRef.focus = null;
			}
		}
	}
}
