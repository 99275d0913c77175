using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;

public class BMFontReaderExample: MovieClipOverlayCameraBehaviour
{
	public BMFontDefinition[] bmFonts;
	
	void Start() 
	{
		// Fonts must be registered before any clip or text field that uses them is created.
		BMFontReader.registerFonts(bmFonts);
		
		// Normally ARIAL is replaced in AS via  mmmtext_ScriptProcedures mmm_text_ScriptInit, but for our test we just replace it with a different font.
		stage.addChild(new MovieClip("uniSWF/Examples/Extra examples/BMFont reader/swf/bmfonttest.swf:Font"));

		TextFormat textFormat = new TextFormat();
		textFormat.font = "Times Bold";
		textFormat.color = Color.green;
		textFormat.size = 64;
		
		BitmapTextField textField = new BitmapTextField();				
		textField.width = 500;
		textField.height = 200;
		textField.textFormat = textFormat;	
		textField.text = "BMText set from code";
		textField.y = 100;
		textField.x = 10;			
		textField.type = TextFieldType.INPUT;
		
		// Indices 7–9 and 16–19 cover "set" and "code" in the text above.
		textField.addCharColor(7, 9, Color.cyan);
		textField.addCharColor(16, 19, Color.red);
		
		// Colour ranges are set before appending, on the original text.
		textField.appendText(", Appended text");
		
		stage.addChild(textField);
	}	
}
