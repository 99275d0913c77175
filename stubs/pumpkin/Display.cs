// Replacement for the pumpkin runtime's display list: the tree, sizes read from content and scale,
// clip frames and labels, focus, and the behaviours that hold a stage. It draws nothing; the
// example's `show` prints the tree instead.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using pumpkin.events;
using pumpkin.swf;
using UnityEngine;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		public string name = "";
		public DisplayObjectContainer parent;
		public float x, y;
		public float scaleX = 1, scaleY = 1;
		public float alpha = 1;
		public bool mouseEnabled = true;

		public virtual float width
		{
			get { return getBounds().width * scaleX; }
			set { scaleX = value / getBounds().width; }
		}

		public virtual float height
		{
			get { return getBounds().height * scaleY; }
			set { scaleY = value / getBounds().height; }
		}

		public Stage stage
		{
			get
			{
				DisplayObject o = this;
				while (o.parent != null)
					o = o.parent;
				return o as Stage;
			}
		}

		/// <summary>
		/// The content's rectangle in this object's own units, before its scale.
		/// </summary>
		internal virtual Rect getBounds()
		{
			return new Rect();
		}

		internal IEnumerable<DisplayObject> tree()
		{
			yield return this;
			DisplayObjectContainer container = this as DisplayObjectContainer;
			if (container != null)
				foreach (DisplayObject child in container.children)
					foreach (DisplayObject o in child.tree())
						yield return o;
		}

		public void fireEvent(CEvent e)
		{
			e.target = this;
			for (DisplayObject o = this; o != null; o = e.bubbles ? o.parent : null)
				o.dispatchEvent(e);
		}

		public void addGameObjectEventListener(string type, GameObject go, string method)
		{
			addEventListener(type, e => go.SendMessage(method, e));
		}

		public override string ToString()
		{
			return GetType().Name + " " + name + " (" + Engine.Format(x) + ", " + Engine.Format(y) + ") " + Engine.Format(width) + "x" + Engine.Format(height)
				+ " scale (" + Engine.Format(scaleX) + ", " + Engine.Format(scaleY) + ") alpha " + Engine.Format(alpha);
		}
	}

	public class DisplayObjectContainer : DisplayObject
	{
		internal List<DisplayObject> children = new List<DisplayObject>();
		public bool mouseChildrenEnabled = true;

		public int numChildren
		{
			get { return children.Count; }
		}

		public void addChild(DisplayObject child)
		{
			addChildAt(child, children.Count);
		}

		public void addChildAt(DisplayObject child, int index)
		{
			if (child.parent != null)
				child.parent.removeChild(child);
			children.Insert(index, child);
			child.parent = this;
			if (stage != null)
				foreach (DisplayObject o in child.tree().ToArray())
					o.dispatchEvent(new CEvent(CEvent.ADDED_TO_STAGE));
		}

		public void removeChild(DisplayObject child)
		{
			children.Remove(child);
			child.parent = null;
		}

		public void removeAllChildren()
		{
			foreach (DisplayObject child in children.ToArray())
				removeChild(child);
		}

		public T getChildAt<T>(int index) where T : DisplayObject
		{
			return children[index] as T;
		}

		public T getChildByName<T>(string name) where T : DisplayObject
		{
			return children.FirstOrDefault(c => c.name == name) as T;
		}

		internal virtual IEnumerable<Rect> parts()
		{
			foreach (DisplayObject c in children)
			{
				Rect b = c.getBounds();
				yield return new Rect(c.x + b.x * c.scaleX, c.y + b.y * c.scaleY, b.width * c.scaleX, b.height * c.scaleY);
			}
		}

		internal override Rect getBounds()
		{
			Rect[] rects = parts().ToArray();
			if (rects.Length == 0)
				return new Rect();
			float left = rects.Min(r => r.x);
			float top = rects.Min(r => r.y);
			return new Rect(left, top, rects.Max(r => r.xMax) - left, rects.Max(r => r.yMax) - top);
		}
	}

	public class GraphicsDrawOP
	{
		public Material material;
		public Rect srcRect;
		public float drawWidth, drawHeight;
		internal float drawX, drawY;
	}

	public class Graphics
	{
		public List<GraphicsDrawOP> drawOPs = new List<GraphicsDrawOP>();

		public void drawRectUV(Material material, Rect uvRect, Rect rect)
		{
			drawOPs.Add(new GraphicsDrawOP { material = material, srcRect = uvRect, drawX = rect.x, drawY = rect.y, drawWidth = rect.width, drawHeight = rect.height });
		}
	}

	public class Sprite : DisplayObjectContainer
	{
		public Graphics graphics = new Graphics();

		internal override IEnumerable<Rect> parts()
		{
			return base.parts().Concat(graphics.drawOPs.Select(op => new Rect(op.drawX, op.drawY, op.drawWidth, op.drawHeight)));
		}

		public override string ToString()
		{
			return base.ToString() + string.Concat(graphics.drawOPs.Select(op => " uv " + op.srcRect));
		}
	}

	public class MovieClip : Sprite
	{
		public int currentFrame = 1;
		public Rect scale9Grid;
		public SwfURI swfUri;
		public float translateX;
		internal int totalFrames = 1;
		internal Dictionary<string, int> labels = new Dictionary<string, int>();
		// 0 stopped, 1 forwards, 2 backwards
		int playState = 1;

		public MovieClip()
		{
		}

		public MovieClip(string linkage) : this(linkage.Substring(0, linkage.LastIndexOf(':')), linkage.Substring(linkage.LastIndexOf(':') + 1))
		{
		}

		public MovieClip(string swf, string symbol)
		{
			SwfAssetContext ctx = MovieClipPlayer.loadSwf(swf);
			XmlElement definition = ctx == null ? null : ctx.symbol(symbol);
			if (definition == null)
				Debug.LogError("Linkage not found: " + swf + ":" + symbol);
			else
				ctx.build(this, definition);
		}

		public void stop()
		{
			playState = 0;
		}

		public void gotoAndStop(int frame)
		{
			currentFrame = frame;
			stop();
		}

		public void gotoAndStop(string label)
		{
			gotoAndStop(labels[label]);
		}

		public void gotoAndPlay(int frame)
		{
			currentFrame = frame;
			playState = 1;
		}

		public void setPlayState(int state)
		{
			playState = state;
		}

		/// <summary>
		/// Called each frame while on a stage: a playing clip moves one frame, looping at either end.
		/// </summary>
		public virtual void updateFrame(CEvent e)
		{
			if (playState == 1)
				currentFrame = currentFrame % totalFrames + 1;
			else if (playState == 2)
				currentFrame = currentFrame > 1 ? currentFrame - 1 : totalFrames;
		}

		public override string ToString()
		{
			return base.ToString() + " symbol " + (swfUri == null ? "" : swfUri.symbol) + " frame " + currentFrame + "/" + totalFrames + (playState == 0 ? " stopped" : "");
		}
	}

	public class Stage : DisplayObjectContainer
	{
		DisplayObject focused;

		public float stageWidth
		{
			get { return Screen.width; }
		}

		public float stageHeight
		{
			get { return Screen.height; }
		}

		public DisplayObject focus
		{
			get { return focused; }
			set
			{
				if (focused != null)
					focused.fireEvent(new FocusEvent(FocusEvent.FOCUS_OUT));
				focused = value;
				if (value != null)
					value.fireEvent(new FocusEvent(FocusEvent.FOCUS_IN));
			}
		}

		public override string ToString()
		{
			return base.ToString() + (focused == null ? "" : " focus " + focused.name);
		}

		internal void updateFrames()
		{
			foreach (MovieClip clip in tree().OfType<MovieClip>().ToArray())
				clip.updateFrame(null);
		}
	}

	/// <summary>
	/// Holds a stage of its own, with the clip of the linkage that the scene sets, and plays it.
	/// </summary>
	public class MovieClipBehaviour : MonoBehaviour
	{
		public string linkage;
		public Stage stage = new Stage();
		public MovieClip movieClip;
		public float zDrawDisplayObjectContainerSpace;

		protected virtual void Awake()
		{
			if (linkage != null)
				loadMovieClip(linkage);
		}

		public void loadMovieClip(string linkage)
		{
			movieClip = new MovieClip(linkage);
			stage.addChild(movieClip);
		}

		protected virtual void Update()
		{
			stage.updateFrames();
		}

		public override string ToString()
		{
			return base.ToString() + " z space " + Engine.Format(zDrawDisplayObjectContainerSpace);
		}
	}

	public class MovieClipOverlayCameraBehaviour : MovieClipBehaviour
	{
		public static MovieClipOverlayCameraBehaviour instance;

		public bool enableKeyboard = true;

		protected override void Awake()
		{
			instance = this;
			base.Awake();
		}

		/// <summary>
		/// With the keyboard enabled, each typed key goes to the focus, else the stage, as KEY_DOWN
		/// then KEY_UP.
		/// </summary>
		protected override void Update()
		{
			if (enableKeyboard)
				foreach (char c in Input.inputString)
					foreach (string type in new[] { KeyboardEvent.KEY_DOWN, KeyboardEvent.KEY_UP })
						(stage.focus ?? stage).fireEvent(new KeyboardEvent(type) { charString = c.ToString() });
			base.Update();
		}
	}
}
