/*
 * Turns BMFont XML descriptions and their page textures into bitmap font definitions in the shared
 * "BMUserFonts" runtime context. readFontAsset creates the font info and walks the document for
 * font elements; HandleFontTag dispatches pages and chars children, and the pages element must
 * come first in the XML, because each glyph looks up its texture name in the pages map by page id
 * and a missing key throws. Each glyph becomes an exported bitmap asset under a fresh cid plus a
 * character entry keyed by its id. pages, ctx and fontInfo are per-instance state, so one reader
 * serves one font.
 */
using System.Collections.Generic;
using System.Xml;
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// Inspector-editable font entry; textures must be indexed by the page ids used in the XML, since
/// glyphs read textures[page].
/// </summary>
[System.Serializable]
public class BMFontDefinition
{
	public string fontName;
	public int size;			
	public TextAsset fontAsset;
	public Texture[] textures;
}

public class BMFontReader
{
	/// <summary>
	/// Page id to file name without ".png"; filled by HandlePagesTag and read for every glyph.
	/// </summary>
	private Dictionary<int, string> pages = new Dictionary<int, string>();		
	private SwfAssetContext ctx;										
	private BitmapFontAssetInfo fontInfo;									
	private BMFontDefinition fontAsset;
	
	public BMFontReader ()
	{
	}


    public BitmapFontAssetInfo readFontAsset(BMFontDefinition fontAsset)
	{
		this.fontAsset = fontAsset;
		
		// Get and configure the SwfAssetContext		
		ctx = MovieClipPlayer.getRuntimeContent("BMUserFonts");
		ctx.resourceLoader = MovieClipPlayer.rootResourceLoader;
		
		// Create a new BitmapFontAssetInfo	
		fontInfo = BitmapTextField.createBitmapFont(fontAsset.fontName, ctx);
		fontInfo.name = fontAsset.fontName;
		fontInfo.size = fontAsset.size;
		fontInfo.color = Color.white;
		
		// Parse xml definitin			
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(fontAsset.fontAsset.text);
		
		// Only top-level nodes are checked, so font must be the document's root element.
		foreach (XmlNode node in xmldoc) {
			if (node.Name == "font") { 
				HandleFontTag(node);
			}
		}
		
		return fontInfo;
	}

	private void HandleFontTag (XmlNode pParent)
	{
		foreach (XmlNode node in pParent) {
			if (node.Name == "pages") { 
				HandlePagesTag(node);
			} else if (node.Name == "chars") { 
				HandleCharsTag(node);
			}
		}
	}
	
	private void HandlePagesTag (XmlNode pParent)
	{
		foreach (XmlNode node in pParent) {
			if (node.Name == "page") { 
				// A missing attribute throws, and a repeated id overwrites the earlier file name.
				int id = int.Parse(node.Attributes["id"].InnerText);
				string file = node.Attributes["file"].InnerText;
				
				// Chop off the .png extension
				file = file.Replace(".png", string.Empty);
				
				pages[id] = file;
			}
		}
	}

	private void HandleCharsTag (XmlNode pParent)
	{
		// Min starts at MaxValue so the first glyph sets it; glyphs with yoffset 4, height 20 and
		// yoffset 2, height 25 give cursorMinY 2 and cursorMaxY 27.
		fontInfo.cursorMinY = float.MaxValue;
		fontInfo.cursorMaxY = 0;
		
		foreach (XmlNode node in pParent) {
				if (node.Name == "char") { 
				// Parse the Empty XML Format Nodes
				int page = int.Parse(node.Attributes["page"].InnerText);
				char id = (char)int.Parse(node.Attributes["id"].InnerText);
				float x = float.Parse(node.Attributes["x"].InnerText);
				float y = float.Parse(node.Attributes["y"].InnerText);
				float w = float.Parse(node.Attributes["width"].InnerText);
				float h = float.Parse(node.Attributes["height"].InnerText);
				float yoffset = float.Parse(node.Attributes["yoffset"].InnerText);
				float xadvance = float.Parse(node.Attributes["xadvance"].InnerText);
				
				BitmapAssetInfo assetInfo = new BitmapAssetInfo();
				assetInfo.textureUri = pages[page];
				assetInfo.srcRect = new Rect(x, y, w, h);
				assetInfo.shapeRect = new Rect(x, y, w, h);
				
				// Each glyph gets a new cid in the shared context; charInfo.cid links the
				// character back to this exported bitmap.
				int cid =  ctx.genUniqueCid();
				ctx.exports[cid] = assetInfo; 

				// Bitmap data comes from the texture at the glyph's page index.
				assetInfo.bitmapData = ctx.textureManager.getBitmapDataFromSceneTexture(assetInfo.textureUri, fontAsset.textures[page]);
				
				BitmapFontCharInfo charInfo = new BitmapFontCharInfo();
				charInfo.c = id;
				charInfo.charHeight = h;
				// xadvance becomes the character width so spacing follows the font's advance, and
				// xoffset is not read, so glyphs start at x 0.
				charInfo.charWidth = xadvance;		
				charInfo.charStartX = 0;
				charInfo.charStartY = yoffset;				
				charInfo.topLine = yoffset;
				charInfo.cid = cid;
				fontInfo.characters[id] = charInfo;
				
				if (yoffset < fontInfo.cursorMinY || fontInfo.cursorMinY == float.MaxValue) {
					fontInfo.cursorMinY = yoffset;
				} 
				if (yoffset + h > fontInfo.cursorMaxY) {
					fontInfo.cursorMaxY = yoffset + h;
				}
			}
		}
	}
	
	/// <summary>
	/// Skips null entries and uses a fresh reader per font; the returned info is not kept here.
	/// </summary>
	public static void registerFonts(BMFontDefinition[] bmFonts)
	{
	   for (int i =0; i < bmFonts.Length; i++)
		{
			if(bmFonts[i] == null) {
				continue;
			}

			BMFontReader fontReader = new BMFontReader();
			fontReader.readFontAsset(bmFonts[i]);
		}
		
	}
}
