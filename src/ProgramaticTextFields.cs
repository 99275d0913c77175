/*
 * Builds text on the inherited overlay stage. It restyles a text field taken from a loaded swf
 * clip and adds a code-created BitmapTextField with per-character colours.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.swf;

public class ProgramaticTextFields : MovieClipOverlayCameraBehaviour
{
	private MovieClip mc;
	private TextField txt;

	private void Start()
	{
		mc = new MovieClip("uniSWF/Examples/Extra examples/ProgramaticTextFields/swf/programaticText.swf:Root");
		stage.addChild(mc);

		mc.stop();

		//get pre existing textfield from swf, assign static textformat
		txt = mc.getChildByName<TextField>("txt");
		TextFormat fmt = txt.textFormat;
		fmt.fontClassName = null;
		fmt.size = 30;
		txt.textFormat = fmt;

		//or create via code, add and color letters
		fmt = new TextFormat();
		fmt.font = "Times Bold";
		fmt.color = Color.green;
		fmt.size = 64f;

		BitmapTextField btm = new BitmapTextField();
		btm.width = 500;
		btm.height = 200;
		btm.textFormat = fmt;
		btm.text = "Text set from code";
		btm.y = 100;
		btm.x = 10;
		btm.type = TextFieldType.INPUT;
		// In "Text set from code", indices 5–8 fall on "set" and 14–17 on "code".
		btm.addCharColor(5, 8, Color.cyan);
		btm.addCharColor(14, 17, Color.red);
		// The appended text starts after index 17, so it lies outside both colour ranges.
		btm.appendText(", Appended text");

		stage.addChild(btm);
	}
}
