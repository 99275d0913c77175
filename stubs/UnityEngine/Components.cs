// Stand-in for the Unity engine: the components and assets that the scripts use. There is no
// physics and no renderer; they keep the values that the scripts set, for `show`.
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;

		public override string ToString()
		{
			return "Rigidbody2D velocity " + velocity + " drag " + Engine.Format(drag);
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		public override string ToString()
		{
			return GetType().Name + " " + material;
		}
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class Material
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public override string ToString()
		{
			return string.Join(", ", offsets.Select(o => o.Key + " offset " + o.Value));
		}
	}

	public class Texture : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class Collider2D : Component
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class Collider : Component
	{
		public Vector3 center, size;

		public Bounds bounds
		{
			get { return new Bounds(center, size); }
		}
	}

	public class Light : Component
	{
		public float intensity = 1;

		public override string ToString()
		{
			return "Light intensity " + Engine.Format(intensity);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}

	public class Camera : Component
	{
		public bool orthographic;
		public float depth;
		public CameraClearFlags clearFlags;
	}

	/// <summary>
	/// A bundle file here is XML: one swf element a placeholder definition, named as it is looked up.
	/// </summary>
	public class AssetBundle : Object
	{
		XmlDocument file = new XmlDocument();

		internal AssetBundle(string path)
		{
			file.Load(path);
		}

		public TextAsset LoadAsset(string name)
		{
			XmlNode asset = file.SelectSingleNode("bundle/swf[@name='" + name + "']");
			return asset == null ? null : new TextAsset(asset.OuterXml);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;

		public override string ToString()
		{
			return "Text \"" + text + "\"";
		}
	}
}
