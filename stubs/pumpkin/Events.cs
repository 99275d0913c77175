// Replacement for the pumpkin runtime's events: listeners by event type; on display objects an
// event that bubbles goes on through the parents to the stage.
using System.Collections.Generic;

namespace pumpkin.events
{
	public delegate void EventCallback(CEvent e);

	public class CEvent
	{
		public const string COMPLETE = "complete";
		public const string ADDED_TO_STAGE = "addedToStage";

		public string type;
		public bool bubbles;
		public bool cancelable;
		public object target;
		public object currentTarget;

		public CEvent(string type, bool bubbles = false, bool cancelable = false)
		{
			this.type = type;
			this.bubbles = bubbles;
			this.cancelable = cancelable;
		}
	}

	public class MouseEvent : CEvent
	{
		public const string CLICK = "click";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_ENTER = "mouseEnter";
		public const string MOUSE_LEAVE = "mouseLeave";

		public float stageX;
		public float stageY;

		public MouseEvent(string type, bool bubbles = true, bool cancelable = false) : base(type, bubbles, cancelable)
		{
		}
	}

	public class KeyboardEvent : CEvent
	{
		public const string KEY_DOWN = "keyDown";
		public const string KEY_UP = "keyUp";

		public string charString;
		public bool controlKey;

		public KeyboardEvent(string type, bool bubbles = true, bool cancelable = false) : base(type, bubbles, cancelable)
		{
		}
	}

	public class FocusEvent : CEvent
	{
		public const string FOCUS_IN = "focusIn";
		public const string FOCUS_OUT = "focusOut";

		public FocusEvent(string type, bool bubbles = true, bool cancelable = false) : base(type, bubbles, cancelable)
		{
		}
	}

	public class EventDispatcher
	{
		Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

		public void addEventListener(string type, EventCallback listener)
		{
			if (!listeners.ContainsKey(type))
				listeners[type] = new List<EventCallback>();
			listeners[type].Add(listener);
		}

		public void removeEventListener(string type, EventCallback listener)
		{
			if (listeners.ContainsKey(type))
				listeners[type].Remove(listener);
		}

		/// <summary>
		/// Calls this dispatcher's listeners; the target stays the one that the event was fired on.
		/// </summary>
		public void dispatchEvent(CEvent e)
		{
			if (e.target == null)
				e.target = this;
			e.currentTarget = this;
			if (listeners.ContainsKey(e.type))
				foreach (EventCallback listener in listeners[e.type].ToArray())
					listener(e);
		}
	}
}
