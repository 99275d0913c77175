// Replacement for the pumpkin runtime's swf loading: a placeholder definition (XML, see README.md)
// stands for each swf; its symbols are built into clips, text fields and bitmaps. Contexts and
// textures are cached by swf path until unloaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using pumpkin.display;
using pumpkin.text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace pumpkin.swf
{
	public class SwfURI
	{
		public string swf;
		public string symbol;
	}

	public class BitmapAssetInfo
	{
		public string textureUri;
		public Rect srcRect;
		public Rect shapeRect;
		public Texture bitmapData;
	}

	public class TextureManager
	{
		public static TextureManager instance;

		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public List<Material> dynamicMaterials = new List<Material>();

		public TextureManager()
		{
			instance = this;
		}

		public Texture getBitmapDataFromSceneTexture(string uri, Texture texture)
		{
			textures[uri] = texture;
			return texture;
		}
	}

	public class BuiltinResourceLoader
	{
		List<AssetBundle> bundles = new List<AssetBundle>();

		public void addAssetBundle(AssetBundle bundle)
		{
			bundles.Add(bundle);
		}

		public void removeAssetBundle(AssetBundle bundle)
		{
			bundles.Remove(bundle);
		}

		/// <summary>
		/// The swf's definition under Assets/, else in an added bundle; null when found nowhere.
		/// </summary>
		internal XmlElement load(string swf)
		{
			string file = Path.Combine(Application.dataPath, swf);
			string text = File.Exists(file) ? File.ReadAllText(file) : null;
			foreach (AssetBundle bundle in bundles)
				text = text ?? bundle.LoadAsset(swf)?.text;
			if (text == null)
				return null;
			XmlDocument document = new XmlDocument();
			document.LoadXml(text);
			return document.DocumentElement;
		}
	}

	public class SwfAssetContext
	{
		public BuiltinResourceLoader resourceLoader;
		public Dictionary<int, BitmapAssetInfo> exports = new Dictionary<int, BitmapAssetInfo>();
		public TextureManager textureManager = TextureManager.instance ?? new TextureManager();
		internal Dictionary<string, BitmapFontAssetInfo> fonts = new Dictionary<string, BitmapFontAssetInfo>();
		internal string uri;
		internal XmlElement definition;
		int lastCid;

		public int genUniqueCid()
		{
			return ++lastCid;
		}

		internal XmlElement symbol(string name)
		{
			return definition.SelectSingleNode("symbol[@name='" + name + "']") as XmlElement;
		}

		static float number(XmlElement e, string name, float otherwise = 0)
		{
			return e.HasAttribute(name) ? float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : otherwise;
		}

		/// <summary>
		/// Fills the clip from its symbol: frames, labels, scale-9 grid and children. A child clip of
		/// a symbol registered as a global linkage is made as that class.
		/// </summary>
		internal void build(MovieClip clip, XmlElement definition)
		{
			string symbolName = definition.GetAttribute("name");
			// Named after its symbol until placed under an instance name.
			clip.name = symbolName;
			clip.swfUri = new SwfURI { swf = uri, symbol = symbolName };
			clip.totalFrames = (int)number(definition, "frames", 1);
			if (definition.HasAttribute("grid"))
			{
				float[] grid = definition.GetAttribute("grid").Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				clip.scale9Grid = new Rect(grid[0], grid[1], grid[2], grid[3]);
			}
			foreach (XmlElement e in definition.ChildNodes.OfType<XmlElement>())
			{
				DisplayObject child;
				if (e.Name == "label")
				{
					clip.labels[e.GetAttribute("name")] = (int)number(e, "frame");
					continue;
				}
				else if (e.Name == "clip")
				{
					Type type;
					MovieClip inner = MovieClipPlayer.globalLinkages.TryGetValue(e.GetAttribute("symbol"), out type) ? (MovieClip)Activator.CreateInstance(type) : new MovieClip();
					build(inner, symbol(e.GetAttribute("symbol")));
					child = inner;
				}
				else if (e.Name == "text")
				{
					TextField field = new TextField();
					field.text = e.GetAttribute("text");
					field.textFormat = new TextFormat { font = e.GetAttributeNode("font")?.Value, fontClassName = e.GetAttributeNode("fontClass")?.Value, size = number(e, "size", 12) };
					field.type = e.HasAttribute("input") ? TextFieldType.INPUT : TextFieldType.DYNAMIC;
					field.width = number(e, "width");
					field.height = number(e, "height");
					child = field;
				}
				else
				{
					Sprite bitmap = new Sprite();
					bitmap.graphics.drawRectUV(new Material(), new Rect(0, 0, 1, 1), new Rect(0, 0, number(e, "width"), number(e, "height")));
					child = bitmap;
				}
				child.name = e.GetAttribute("name");
				child.x = number(e, "x");
				child.y = number(e, "y");
				clip.addChild(child);
			}
		}
	}

	public class MovieClipPlayer
	{
		public static BuiltinResourceLoader rootResourceLoader = new BuiltinResourceLoader();
		internal static Dictionary<string, Type> globalLinkages = new Dictionary<string, Type>();
		static Dictionary<string, SwfAssetContext> contexts = new Dictionary<string, SwfAssetContext>();
		static Dictionary<string, SwfAssetContext> runtimeContexts = new Dictionary<string, SwfAssetContext>();

		public static Dictionary<string, SwfAssetContext> getGlobalContextCache()
		{
			return contexts;
		}

		public static SwfAssetContext getRuntimeContent(string name)
		{
			if (!runtimeContexts.ContainsKey(name))
				runtimeContexts[name] = new SwfAssetContext { uri = name };
			return runtimeContexts[name];
		}

		public static void registerGlobalLinkage(string symbol, Type type)
		{
			globalLinkages[symbol] = type;
		}

		/// <summary>
		/// The swf's cached context, else it is loaded once, caching its texture; null when not found.
		/// </summary>
		internal static SwfAssetContext loadSwf(string swf)
		{
			if (!contexts.ContainsKey(swf))
			{
				XmlElement definition = rootResourceLoader.load(swf);
				if (definition == null)
					return null;
				SwfAssetContext ctx = new SwfAssetContext { uri = swf, definition = definition, resourceLoader = rootResourceLoader };
				ctx.textureManager.textures[swf] = new Texture();
				contexts[swf] = ctx;
			}
			return contexts[swf];
		}

		public static void unloadSwf(string swf)
		{
			unload(swf, true);
		}

		public static void unloadAll(string[] keepSwfs, bool unloadTextures)
		{
			foreach (string swf in contexts.Keys.Where(s => keepSwfs == null || !keepSwfs.Contains(s)).ToArray())
				unload(swf, unloadTextures);
		}

		static void unload(string swf, bool unloadTextures)
		{
			if (!contexts.ContainsKey(swf))
				return;
			if (unloadTextures)
				contexts[swf].textureManager.textures.Remove(swf);
			contexts.Remove(swf);
		}

		internal static bool hasFont(string fontName)
		{
			return runtimeContexts.Values.Any(c => c.fonts.ContainsKey(fontName));
		}
	}

	public class UniSWFSharedAssetManagerBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Unloads every cached swf but the kept ones, with their textures, then loads the level.
		/// </summary>
		public static void unloadCacheAndLoadLevel(string level, string[] keepSwfs)
		{
			MovieClipPlayer.unloadAll(keepSwfs, true);
			SceneManager.LoadScene(level);
		}
	}
}
