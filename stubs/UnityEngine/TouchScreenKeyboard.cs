// Stand-in for Unity's engine (UnityEngine): the on-screen keyboard. A driver "types" by setting the text of
// TouchScreenKeyboard.lastOpened and closes it with done = true (or active = false).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	public class TouchScreenKeyboard
	{
		// Not a Unity name: the keyboard opened last, for a driver.
		public static TouchScreenKeyboard lastOpened { get; private set; }
		public static bool hideInput { get; set; }
		public static bool visible { get { return lastOpened != null && lastOpened.active && !lastOpened.done; } }

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text, keyboardType, true, false, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text, keyboardType, autocorrection, false, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text, keyboardType, autocorrection, multiline, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text ?? "";
			k.type = keyboardType;
			k.secure = secure;
			k.active = true;
			lastOpened = k;
			return k;
		}

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
		public TouchScreenKeyboardType type { get; private set; }
		public bool secure { get; private set; }
	}
}
