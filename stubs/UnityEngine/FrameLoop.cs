// Stand-in for Unity's engine: FrameLoop is NOT a Unity name. It plays the part of Unity's player loop, so a driver
// (the Player, a test) runs frames: Start once, then FixedUpdate, Update, LateUpdate, OnGUI on every live MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public static class FrameLoop
	{
		static readonly Stopwatch s_Clock = new Stopwatch();
		static double s_LastFrame;

		// One frame. Behaviours that exist when the frame starts take part (those added during it start next
		// frame), in creation order, if enabled and on an active GameObject. An exception thrown by a message is
		// logged and the frame goes on, as in Unity.
		public static void RunFrame()
		{
			if (!s_Clock.IsRunning)
				s_Clock.Start();
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = Time.frameCount == 0 ? Time.fixedDeltaTime : (float)(now - s_LastFrame);
			s_LastFrame = now;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			MonoBehaviour[] live = MonoBehaviour.s_Live.ToArray();
			foreach (MonoBehaviour mb in live)
			{
				if (!Runs(mb) || mb.m_Started) continue;
				mb.m_Started = true;
				mb.CallMessage("Start", null, false);
			}
			Send(live, "FixedUpdate");
			Send(live, "Update");
			Send(live, "LateUpdate");

			// OnGUI: a mouse event when a button went down or up this frame, then Repaint.
			Vector3 m = Input.mousePosition;
			Vector2 guiMouse = new Vector2(m.x, Screen.height - m.y);
			for (int b = 0; b < 3; b++)
			{
				if (Input.GetMouseButtonDown(b)) SendGUI(live, new Event(EventType.MouseDown) { mousePosition = guiMouse, button = b, clickCount = 1 });
				if (Input.GetMouseButtonUp(b)) SendGUI(live, new Event(EventType.MouseUp) { mousePosition = guiMouse, button = b, clickCount = 1 });
			}
			SendGUI(live, new Event(EventType.Repaint) { mousePosition = guiMouse });

			Time.frameCount++;
		}

		// Runs n frames, sleeping so each lasts about 1/fps seconds (no sleep when fps <= 0).
		public static void RunFrames(int n, int fps)
		{
			for (int i = 0; i < n; i++)
			{
				double start = s_Clock.Elapsed.TotalSeconds;
				RunFrame();
				if (fps > 0)
				{
					int ms = (int)((1.0 / fps - (s_Clock.Elapsed.TotalSeconds - start)) * 1000);
					if (ms > 0) System.Threading.Thread.Sleep(ms);
				}
			}
		}

		// Unity's OnApplicationPause(bool) / OnApplicationFocus(bool) / OnApplicationQuit() to every live behaviour that has it.
		public static void ApplicationPause(bool paused) { SendArg("OnApplicationPause", paused); }
		public static void ApplicationFocus(bool focused) { SendArg("OnApplicationFocus", focused); }
		public static void ApplicationQuit() { Send(MonoBehaviour.s_Live.ToArray(), "OnApplicationQuit"); }

		// Destroys every game object (a fresh scene for the next run in the same process) and resets Time and Input.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				Object.DestroyImmediate(go);
			MonoBehaviour.s_Live.Clear();
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Input.ResetInputAxes();
			Input.NextFrame();
			Event.current = null;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
		}

		static void Send(MonoBehaviour[] live, string message)
		{
			foreach (MonoBehaviour mb in live)
				if (mb.m_Started && Runs(mb))
					mb.CallMessage(message, null, false);
		}

		static void SendArg(string message, object arg)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_Live.ToArray())
				if (Runs(mb))
					mb.CallMessage(message, arg, true);
		}

		static void SendGUI(MonoBehaviour[] live, Event e)
		{
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.m_Started || !Runs(mb)) continue;
				Event.current = e;
				mb.CallMessage("OnGUI", null, false);
			}
			Event.current = null;
		}
	}
}
