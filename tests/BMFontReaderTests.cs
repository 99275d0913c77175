/*
 * Reads a font XML through BMFontReader and checks, glyph by glyph, what it leaves in the returned
 * font and in the shared "BMUserFonts" runtime context. Each char element should become one export
 * with its own source rectangle and page texture, and per-character metrics come from the char
 * attributes. A second, inline font with two pages checks that a glyph's page picks its texture.
 */
using System.IO;
using System.Linq;
using System.Xml;
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;
using Xunit;

public class BMFontReaderTests
{
	[Fact]
	public void EachGlyphBecomesAnExportedBitmapWithItsOwnMetrics()
	{
		string xml = File.ReadAllText(Path.Combine(Application.dataPath, "uniSWF/Examples/Extra examples/BMFont reader/fonts/TimesBold.xml"));
		BMFontDefinition definition = new BMFontDefinition { fontName = "Times Bold", size = 64, fontAsset = new TextAsset(xml), textures = new[] { new Texture() } };
		BitmapFontAssetInfo font = new BMFontReader().readFontAsset(definition);

		// The char elements are parsed again here, independently of the reader, so each assertion
		// compares its output with the raw attributes.
		XmlElement[] glyphs = new XmlDocument { InnerXml = xml }.SelectNodes("font/chars/char").Cast<XmlElement>().ToArray();
		// getRuntimeContent caches contexts by name, so this is the context the reader is expected
		// to have filled; the count comparison holds only while it held no exports before this
		// test.
		SwfAssetContext ctx = MovieClipPlayer.getRuntimeContent("BMUserFonts");
		Assert.Equal(glyphs.Length, ctx.exports.Count);
		foreach (XmlElement glyph in glyphs)
		{
			// A glyph's id is its character code, e.g. id 66 gives 'B'; charWidth is checked
			// against xadvance, not against width.
			BitmapFontCharInfo info = font.characters[(char)int.Parse(glyph.GetAttribute("id"))];
			Assert.Equal(float.Parse(glyph.GetAttribute("height")), info.charHeight);
			Assert.Equal(float.Parse(glyph.GetAttribute("xadvance")), info.charWidth);
			Assert.Equal(float.Parse(glyph.GetAttribute("yoffset")), info.topLine);
			// The source rectangle takes its height from charHeight, which the line above ties to
			// the height attribute.
			Assert.Equal(new Rect(float.Parse(glyph.GetAttribute("x")), float.Parse(glyph.GetAttribute("y")), float.Parse(glyph.GetAttribute("width")), info.charHeight), ctx.exports[info.cid].srcRect);
			Assert.Equal("TimesBold_0", ctx.exports[info.cid].textureUri);
		}
		// cursorMinY is the smallest yoffset and cursorMaxY the lowest glyph bottom; e.g. glyphs
		// with yoffset and height (2, 40) and (10, 50) give 2 and 60.
		Assert.Equal(glyphs.Min(g => float.Parse(g.GetAttribute("yoffset"))), font.cursorMinY);
		Assert.Equal(glyphs.Max(g => float.Parse(g.GetAttribute("yoffset")) + float.Parse(g.GetAttribute("height"))), font.cursorMaxY);
		Assert.True(MovieClipPlayer.getRuntimeContent("BMUserFonts").textureManager.textures.ContainsKey("TimesBold_0"));

		// A glyph on a later page takes that page's texture.
		definition = new BMFontDefinition { fontName = "Paged", size = 8, textures = new[] { new Texture(), new Texture() }, fontAsset = new TextAsset("<font><pages><page id=\"0\" file=\"Paged_0.png\"/><page id=\"1\" file=\"Paged_1.png\"/></pages>"
			+ "<chars><char id=\"66\" x=\"0\" y=\"0\" width=\"4\" height=\"8\" yoffset=\"0\" xadvance=\"5\" page=\"1\"/></chars></font>") };
		// ctx is still the cached BMUserFonts context, so the new glyph's export is found by its
		// cid; page="1" must pick the second texture.
		font = new BMFontReader().readFontAsset(definition);
		Assert.Same(definition.textures[1], ctx.exports[font.characters['B'].cid].bitmapData);
	}
}
