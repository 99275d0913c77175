// Replacement for the pumpkin runtime's helpers: screen buttons and centring, tweens, interpolation
// and the logger.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.utils;
using UnityEngine;

namespace pumpkin.ui
{
	/// <summary>
	/// Buttons become click listeners on the clip, and centring splits the stage's spare width and
	/// height evenly. Tweens move the named float fields in a straight line by elapsed time over
	/// total time. One Tweener object, made on first use, steps them each frame and drops each
	/// tween after its callback runs.
	/// </summary>
	public class ScreenUtils
	{
		public static void createButton(MovieClip button, EventCallback onClick)
		{
			button.addEventListener(MouseEvent.CLICK, onClick);
		}

		/// <summary>
		/// The label goes into the button's first text field.
		/// </summary>
		public static void createButtonWithLabel(MovieClip button, string label, EventCallback onClick)
		{
			createButton(button, onClick);
			button.children.OfType<TextField>().First().text = label;
		}

		public static void center(Stage stage, DisplayObject target)
		{
			target.x = (stage.stageWidth - target.width) / 2;
			target.y = (stage.stageHeight - target.height) / 2;
		}
	}
}

namespace pumpkin.tweener
{
	public class TweenerObj
	{
		object target;
		float time, elapsed;
		Dictionary<FieldInfo, float[]> fields = new Dictionary<FieldInfo, float[]>();
		Action onComplete;

		internal TweenerObj(object target, Hashtable args)
		{
			this.target = target;
			foreach (DictionaryEntry arg in args)
			{
				float value = Convert.ToSingle(arg.Value);
				if ((string)arg.Key == "time")
				{
					time = value;
					continue;
				}
				FieldInfo field = target.GetType().GetField((string)arg.Key);
				fields[field] = new[] { Convert.ToSingle(field.GetValue(target)), value };
			}
		}

		public void OnComplete(Action callback)
		{
			onComplete = callback;
		}

		/// <summary>
		/// Moves each field toward its target; true once there, after OnComplete's callback ran.
		/// </summary>
		internal bool step(float deltaTime)
		{
			elapsed += deltaTime;
			float done = Math.Min(elapsed / time, 1);
			foreach (KeyValuePair<FieldInfo, float[]> f in fields)
				f.Key.SetValue(target, Interpolation.lerpFloat(f.Value[0], f.Value[1], done));
			if (done < 1)
				return false;
			if (onComplete != null)
				onComplete();
			return true;
		}
	}

	/// <summary>
	/// Runs the tweens each frame from a GameObject of its own, made when the first tween is added.
	/// </summary>
	public class Tweener : MonoBehaviour
	{
		static List<TweenerObj> tweens = new List<TweenerObj>();
		static Tweener runner;

		public static Hashtable Hash(params object[] args)
		{
			Hashtable hash = new Hashtable();
			for (int i = 0; i < args.Length; i += 2)
				hash[args[i]] = args[i + 1];
			return hash;
		}

		public static TweenerObj addTween(object target, Hashtable args)
		{
			if (!runner)
				runner = new GameObject("Tweener").AddComponent<Tweener>();
			TweenerObj tween = new TweenerObj(target, args);
			tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (TweenerObj tween in tweens.ToArray())
				if (tween.step(Time.deltaTime))
					tweens.Remove(tween);
		}
	}
}

namespace pumpkin.utils
{
	public class Interpolation
	{
		public static float lerpFloat(float from, float to, float amount)
		{
			return from + (to - from) * amount;
		}
	}
}

namespace pumpkin.logging
{
	public class Logger
	{
		public static class TYPE
		{
			public const int TRACE = 10;
		}

		public static Logger instance = new Logger();

		public void log(int type, string message)
		{
			Console.WriteLine(message);
		}
	}
}
