// Stand-in for the Unity engine's Input (UnityEngine Input, Touch, TouchPhase, KeyCode, Gyroscope): fed by the host through StandInInput, one step per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The device's attitude in the gyro's right-handed reference frame, as the host turns it: identity lies flat, face up.
	public class Gyroscope
	{
		internal Gyroscope() { }
		internal Quaternion m_Attitude = Quaternion.identity;
		public bool enabled { get; set; }
		public Quaternion attitude { get { return m_Attitude; } }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
		internal static readonly bool[] s_MouseHeld = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static Vector3 s_MousePosition;
		internal static Vector2 s_MouseDelta;
		internal static readonly Vector3 Rest = new Vector3(0f, 0f, -1f);
		internal static Vector3 s_Acceleration = Rest;
		static readonly Gyroscope s_Gyro = new Gyroscope();

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || Array.IndexOf(s_MouseDown, true) >= 0; } }
		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }

		// Unity reports acceleration in g along the device's axes; a device lying still, face up, reads (0, 0, -1),
		// the rest pose that matches the gyro's identity attitude. The host moves it (StandInInput.Accelerate).
		public static Vector3 acceleration { get { return s_Acceleration; } }
		public static Gyroscope gyro { get { return s_Gyro; } }

		// Horizontal/Vertical: -1, 0 or 1 from the arrow or WASD keys held (no smoothing); Mouse X/Y: the pointer's move this frame
		// times Unity's default sensitivity 0.1; any other axis 0.
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
				case "Vertical": return Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
				case "Mouse X": return s_MouseDelta.x * 0.1f;
				case "Mouse Y": return s_MouseDelta.y * 0.1f;
				default: return 0f;
			}
		}

		static float Key(KeyCode a, KeyCode b) { return s_Held.Contains(a) || s_Held.Contains(b) ? 1f : 0f; }

		internal static void Clear()
		{
			s_Held.Clear(); s_Down.Clear(); s_Touches.Clear();
			Array.Clear(s_MouseHeld); Array.Clear(s_MouseDown); Array.Clear(s_MouseUp);
			s_MousePosition = Vector3.zero; s_MouseDelta = Vector2.zero;
			s_Gyro.enabled = false; s_Gyro.m_Attitude = Quaternion.identity; s_Acceleration = Rest;
		}

		// After the frame: down/up flags end, an ended touch leaves, a touch still held is stationary until it moves again.
		internal static void EndFrame()
		{
			s_Down.Clear();
			Array.Clear(s_MouseDown); Array.Clear(s_MouseUp);
			s_MouseDelta = Vector2.zero;
			for (int i = s_Touches.Count - 1; i >= 0; i--)
			{
				Touch t = s_Touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				s_Touches[i] = t;
			}
		}
	}

	// The host's input. Each gesture is a list of steps, one applied per frame at the start of the frame (before Update).
	// Taps, swipes and pinches run one after another; each key has its own queue, so different keys can be down together;
	// the device's motion (its acceleration) has its own.
	public static class StandInInput
	{
		static readonly Queue<Action> s_Pointer = new Queue<Action>(), s_Motion = new Queue<Action>();
		static readonly Dictionary<KeyCode, Queue<Action>> s_Keys = new Dictionary<KeyCode, Queue<Action>>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook()
		{
			StandIn.BeforeUpdate += Apply;
			StandIn.AfterLateUpdate += Input.EndFrame;
			StandIn.OnReset += () => { s_Pointer.Clear(); s_Motion.Clear(); s_Keys.Clear(); Input.Clear(); };
		}

		// True when no queued input is left to apply.
		public static bool Idle { get { return s_Pointer.Count == 0 && s_Motion.Count == 0 && s_Keys.Count == 0; } }

		// A one-finger tap (also mouse button 0): touch Began and mouse down in the next frame, touch Ended and mouse up the
		// frame after, at screenPoint; OnMouseDown/OnMouseUp(AsButton) go to the collider under it (Physics.StandInMouse).
		public static void Tap(Vector2 screenPoint)
		{
			s_Pointer.Enqueue(() => Begin(screenPoint));
			s_Pointer.Enqueue(() => End(screenPoint));
		}

		// A one-finger swipe (also mouse button 0, held): down at from in the next frame, then moved by delta in even steps over
		// the given frames, then lifted where it ended.
		public static void Swipe(Vector2 from, Vector2 delta, int frames)
		{
			s_Pointer.Enqueue(() => Begin(from));
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = from + delta * ((float)i / frames);
				s_Pointer.Enqueue(() => SetTouch(p, TouchPhase.Moved));
			}
			s_Pointer.Enqueue(() => End(from + delta));
		}

		// A two-finger pinch across the screen's center: the fingers go down `apart` pixels apart in the next frame, their
		// distance changes by `change` (negative: they come together) in even steps over the given frames, then they lift.
		public static void Pinch(float apart, float change, int frames)
		{
			s_Pointer.Enqueue(() => { Input.s_Touches.Clear(); Fingers(apart, TouchPhase.Began); });
			for (int i = 1; i <= frames; i++)
			{
				float d = apart + change * i / frames;
				s_Pointer.Enqueue(() => Fingers(d, TouchPhase.Moved));
			}
			s_Pointer.Enqueue(() => Fingers(apart + change, TouchPhase.Ended));
		}

		// The device turned to this attitude (the gyro's reference frame: identity lies flat, face up), at once.
		public static void Turn(Quaternion attitude) { Input.gyro.m_Attitude = attitude; }

		// The device moved: each frame reads the next acceleration (in g), then the device rests again.
		public static void Accelerate(IEnumerable<Vector3> perFrame)
		{
			foreach (Vector3 a in perFrame) s_Motion.Enqueue(() => Input.s_Acceleration = a);
			s_Motion.Enqueue(() => Input.s_Acceleration = Input.Rest);
		}

		// A key press: GetKeyDown and GetKey in the next frame, released the frame after. KeyCode.Escape is Android's back key.
		public static void PressKey(KeyCode key)
		{
			Queue<Action> q;
			if (!s_Keys.TryGetValue(key, out q)) s_Keys[key] = q = new Queue<Action>();
			q.Enqueue(() => { Input.s_Held.Add(key); Input.s_Down.Add(key); });
			q.Enqueue(() => { Input.s_Held.Remove(key); });
		}

		static void Apply()
		{
			if (s_Pointer.Count > 0) s_Pointer.Dequeue()();
			if (s_Motion.Count > 0) s_Motion.Dequeue()();
			foreach (KeyCode key in new List<KeyCode>(s_Keys.Keys))
			{
				Queue<Action> q = s_Keys[key];
				q.Dequeue()();
				if (q.Count == 0) s_Keys.Remove(key);
			}
		}

		static void Begin(Vector2 p)
		{
			Input.s_Touches.Clear();
			Input.s_Touches.Add(new Touch { fingerId = 0, position = p, deltaPosition = Vector2.zero, tapCount = 1, phase = TouchPhase.Began });
			Input.s_MousePosition = new Vector3(p.x, p.y, 0f);
			Input.s_MouseHeld[0] = true; Input.s_MouseDown[0] = true;
			Physics.StandInMouse(p, true);
		}

		static void End(Vector2 p)
		{
			SetTouch(p, TouchPhase.Ended);
			Input.s_MouseHeld[0] = false; Input.s_MouseUp[0] = true;
			Physics.StandInMouse(p, false);
		}

		// Moves finger 0 to p with the given phase; the mouse moves with it.
		static void SetTouch(Vector2 p, TouchPhase phase)
		{
			if (Input.s_Touches.Count == 0) return;
			Touch t = Input.s_Touches[0];
			Vector2 d = new Vector2(p.x - t.position.x, p.y - t.position.y);
			t.deltaPosition = d; t.position = p; t.phase = phase;
			Input.s_Touches[0] = t;
			Input.s_MousePosition = new Vector3(p.x, p.y, 0f);
			Input.s_MouseDelta = d;
		}

		// Fingers 0 and 1 on the screen's middle line, `apart` pixels apart about its center (no mouse: a two-finger gesture).
		static void Fingers(float apart, TouchPhase phase)
		{
			for (int i = 0; i < 2; i++)
			{
				Vector2 p = new Vector2(Screen.width / 2f + (i == 0 ? -apart : apart) / 2f, Screen.height / 2f);
				Touch t = i < Input.s_Touches.Count ? Input.s_Touches[i] : new Touch { fingerId = i, position = p, tapCount = 1 };
				t.deltaPosition = p - t.position; t.position = p; t.phase = phase;
				if (i < Input.s_Touches.Count) Input.s_Touches[i] = t; else Input.s_Touches.Add(t);
			}
		}
	}
}
