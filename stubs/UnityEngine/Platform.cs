// Stand-in for the Unity engine: time, input, screen, logging, the immediate GUI, the soft keyboard
// and local file downloads. The example's commands set what input and the keyboard answer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Application
	{
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static string loadedLevelName;
		public static bool isEditor;
	}

	public enum KeyCode
	{
		RightControl = 305,
		LeftControl = 306
	}

	public static class Input
	{
		public static string inputString = "";
		internal static bool mouseButtonDown;
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		/// <summary>
		/// A key counts as held in the frame that it is typed.
		/// </summary>
		public static bool GetKey(KeyCode key)
		{
			return inputString.IndexOf((char)key) >= 0;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default
	}

	/// <summary>
	/// The device's soft keyboard: the example's type command sets the text of the open one, done
	/// closes it.
	/// </summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;

		public string text;
		public bool done;
		public bool active = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return current = new TouchScreenKeyboard { text = text };
		}
	}

	public static class GUILayout
	{
		internal static List<string> shown = new List<string>();
		internal static string press, pressed;

		public static void Label(string text)
		{
			shown.Add(text);
		}

		public static bool Button(string text)
		{
			shown.Add("[" + text + "]");
			return text == pressed;
		}
	}

	public class WWW
	{
		public string error;
		public AssetBundle assetBundle;

		public WWW(string url)
		{
			string path = url.Replace("file://", "");
			if (File.Exists(path))
				assetBundle = new AssetBundle(path);
			else
				error = "Couldn't open file " + path;
		}
	}
}
