// Stand-in for Unity's engine (UnityEngine): Input, Event, KeyCode, Touch and the few GUI helpers; a driver (the Player or a test) sets the state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input holds only what a driver sets: held keys and buttons, touches, scroll and the mouse
	/// position, which in this stub has a setter while Unity's is read-only. NextFrame turns the
	/// held set into the went-down and went-up sets that FrameLoop's OnGUI mouse events rely on.
	/// Mouse button b is the key Mouse0 + b.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// State set by a driver between frames: mousePosition, SetMouseButton / SetKey (held or not), SetTouches,
	// mouseScrollDelta. The "went down / went up this frame" answers compare the held keys with the previous
	// frame's (FrameLoop.RunFrame takes the step), so a click is: press before one frame, release before the next.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
		public static void SetKey(KeyCode key, bool held) { if (held) s_Held.Add(key); else s_Held.Remove(key); }
		public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }
		// Releases every key and button and forgets the touches.
		public static void ResetInputAxes() { s_Held.Clear(); s_Touches = new Touch[0]; mouseScrollDelta = Vector2.zero; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// Called by FrameLoop at the start of each frame.
		internal static void NextFrame()
		{
			s_Down = new HashSet<KeyCode>(s_Held);
			s_Down.ExceptWith(s_HeldLastFrame);
			s_Up = new HashSet<KeyCode>(s_HeldLastFrame);
			s_Up.ExceptWith(s_Held);
			s_HeldLastFrame = new HashSet<KeyCode>(s_Held);
		}
	}

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16,
		// Unity 4's lower-case names.
		mouseDown = 0, mouseUp = 1, mouseMove = 2, mouseDrag = 3, keyDown = 4, keyUp = 5, scrollWheel = 6, repaint = 7, layout = 8, used = 12
	}

	[Flags]
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	// The frame loop sets Event.current for each OnGUI pass (a mouse event, then Repaint).
	public class Event
	{
		public static Event current { get; set; }
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public Vector2 delta { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public EventModifiers modifiers { get; set; }
		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public Event() { }
		public Event(EventType t) { type = t; }
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent() { text = ""; }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(Texture image) { this.image = image; }
		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public sealed class GUILayoutOption { }

	// Draws nothing; a text field answers the text it is given.
	public static class GUILayout
	{
		/// <summary>
		/// Unity's GUILayout.Button answers true on the frame it is clicked. Here it always answers
		/// false, so no click reaches a caller through it.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}

	public static class GUIUtility
	{
		// The system clipboard of the stand-in (TextEditor.Copy writes it).
		public static string systemCopyBuffer { get; set; } = "";
	}

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public void OnFocus() { }
		/// <summary>
		/// Unity's TextEditor works on the selection and cursor. Here SelectAll does nothing, Copy
		/// takes the whole content text, and Paste appends at the end and always answers true.
		/// </summary>
		public void SelectAll() { }
		public void Copy() { GUIUtility.systemCopyBuffer = content != null ? content.text : ""; }
		public bool Paste() { content.text += GUIUtility.systemCopyBuffer; return true; }
	}
}
