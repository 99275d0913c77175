// Replacement for the pumpkin runtime's text: text fields, their format, and bitmap fonts that are
// registered by name in a runtime context.
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.swf;
using UnityEngine;

namespace pumpkin.text
{
	public enum TextFieldType
	{
		DYNAMIC,
		INPUT
	}

	public class TextFormat
	{
		public string font;
		public string fontClassName;
		public float size = 12;
		public Color color = new Color(0, 0, 0, 1);

		public override string ToString()
		{
			return "font " + font + (fontClassName == null ? "" : " class " + fontClassName) + " size " + Engine.Format(size) + " colour " + color;
		}
	}

	public class TextField : DisplayObject
	{
		public string text = "";
		public TextFormat textFormat = new TextFormat();
		public TextFieldType type;
		float boxWidth, boxHeight;

		public override float width
		{
			set { boxWidth = value; }
		}

		public override float height
		{
			set { boxHeight = value; }
		}

		internal override Rect getBounds()
		{
			return new Rect(0, 0, boxWidth, boxHeight);
		}

		public void appendText(string newText)
		{
			text += newText;
		}

		public override string ToString()
		{
			return base.ToString() + " \"" + text + "\" " + textFormat;
		}
	}

	public class BitmapTextField : TextField
	{
		List<(int start, int end, Color color)> charColors = new List<(int start, int end, Color color)>();

		public void addCharColor(int start, int end, Color color)
		{
			charColors.Add((start, end, color));
		}

		public static BitmapFontAssetInfo createBitmapFont(string fontName, SwfAssetContext ctx)
		{
			BitmapFontAssetInfo font = new BitmapFontAssetInfo();
			font.name = fontName;
			ctx.fonts[fontName] = font;
			return font;
		}

		public override string ToString()
		{
			return base.ToString() + string.Concat(charColors.Select(c => ", " + c.color + " on " + c.start + "-" + c.end))
				+ ", font registered " + MovieClipPlayer.hasFont(textFormat.font);
		}
	}

	public class BitmapFontAssetInfo
	{
		public string name;
		public float size;
		public Color color;
		public float cursorMinY, cursorMaxY;
		public Dictionary<char, BitmapFontCharInfo> characters = new Dictionary<char, BitmapFontCharInfo>();
	}

	public class BitmapFontCharInfo
	{
		public char c;
		public int cid;
		public float charWidth, charHeight;
		public float charStartX, charStartY;
		public float topLine;
	}
}
