// Stand-in for iTween (the Unity tweening plug-in): a working replacement of the calls the game makes. A tween is an
// iTween component added to the tweened GameObject; it runs in its own Update over "time" after "delay", eases,
// and calls its onstart / onupdate / oncomplete callbacks by name through GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeOutExpo,
		linear,
	}

	const float DefaultTime = 1f;
	const EaseType DefaultEaseType = EaseType.easeOutExpo;

	const string TypeValue = "value";
	const string TypeMove = "move";
	const string TypeRotate = "rotate";
	const string TypeShake = "shake";
	const string TypePunch = "punch";

	static readonly List<iTween> s_Tweens = new List<iTween>();

	Hashtable m_Args;
	GameObject m_Owner;
	string m_Type;
	string m_TweenName;
	float m_Time;
	float m_Delay;
	EaseType m_EaseType;
	bool m_IsLocal;
	bool m_UseRealTime;

	bool m_Running;
	bool m_Disposed;
	float m_DelayElapsed;
	float m_RunningTime;
	float m_Percentage;

	// Value tweens: from / to as given (floats or Vector3s).
	object m_From;
	object m_To;

	// Move / rotate: start and end; shake: root and amount; punch: root, amount and the offset applied so far.
	Vector3 m_Start;
	Vector3 m_End;
	Vector3 m_Applied;

	#region Launching

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}

		return hashTable;
	}

	/// <summary>Interpolates "from" to "to" (floats, ints counting as floats, or Vector3s) and sends each
	/// value to the "onupdate" method. Linear unless "easetype" says otherwise.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("easetype"))
		{
			args["easetype"] = EaseType.linear;
		}

		Launch(target, args, TypeValue);
	}

	/// <summary>Moves to the Vector3 "position" (staying put without one), in world space or, with "islocal", in the
	/// parent's space.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, CleanArgs(args), TypeMove);
	}

	/// <summary>Rotates to the Euler angles "rotation", the shortest way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, CleanArgs(args), TypeRotate);
	}

	/// <summary>Shakes the position randomly by up to "amount", dying down to rest where it began.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, CleanArgs(args), TypeShake);
	}

	/// <summary>Punches the position by "amount" in the object's own axes, wobbling back to rest.</summary>
	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Launch(target, CleanArgs(args), TypePunch);
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(args, type);
	}

	// As iTween does: keys are case-insensitive (lower-cased) and ints become floats.
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable cleaned = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			object value = item.Value;
			if (value is int)
			{
				value = (float)(int)value;
			}

			cleaned[item.Key.ToString().ToLowerInvariant()] = value;
		}

		return cleaned;
	}

	void Setup(Hashtable args, string type)
	{
		m_Args = args;
		m_Owner = gameObject;
		m_Type = type;
		m_TweenName = args["name"] as string;
		m_Time = args.Contains("time") ? Convert.ToSingle(args["time"]) : DefaultTime;
		m_Delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		m_IsLocal = args.Contains("islocal") && (bool)args["islocal"];
		m_UseRealTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		// The ease type comes as an EaseType or by name.
		object easeType = args["easetype"];
		m_EaseType = easeType == null ? DefaultEaseType : easeType is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)easeType, true) : (EaseType)easeType;
		s_Tweens.Add(this);
	}

	#endregion

	#region Stopping

	/// <summary>Stops and removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in s_Tweens.ToArray())
		{
			if (tween != null && tween.m_Owner == target)
			{
				tween.Dispose();
			}
		}
	}

	/// <summary>Stops and removes every tween, on any object, launched with this "name".</summary>
	public static void StopByName(string name)
	{
		foreach (iTween tween in s_Tweens.ToArray())
		{
			if (tween != null && tween.m_TweenName == name)
			{
				tween.Dispose();
			}
		}
	}

	void Dispose()
	{
		if (m_Disposed)
		{
			return;
		}

		m_Disposed = true;
		m_Running = false;
		s_Tweens.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		m_Disposed = true;
		m_Running = false;
		s_Tweens.Remove(this);
	}

	[ModuleInitializer]
	internal static void StandInHook()
	{
		StandIn.OnReset += () => s_Tweens.Clear();
	}

	#endregion

	#region Running

	void Update()
	{
		if (m_Disposed)
		{
			return;
		}

		if (m_Args == null)
		{
			// Not launched by iTween (e.g. a copy made by Instantiate): nothing to run.
			Dispose();
			return;
		}

		if (!m_Running)
		{
			// The delay counts in scaled time even with "ignoretimescale", as iTween waits it with WaitForSeconds.
			if (m_DelayElapsed < m_Delay)
			{
				m_DelayElapsed += Time.deltaTime;
				if (m_DelayElapsed < m_Delay)
				{
					return;
				}
			}

			TweenStart();
			if (!m_Running)
			{
				return;
			}
		}

		if (m_Percentage < 1f)
		{
			TweenUpdate();
		}
		else
		{
			TweenComplete();
		}
	}

	void TweenStart()
	{
		CallBack("onstart");
		if (m_Disposed)
		{
			return;
		}

		ConflictCheck();
		if (m_Disposed)
		{
			return;
		}

		GenerateTargets();
		m_Running = true;
	}

	void TweenUpdate()
	{
		Apply();
		CallBack("onupdate");
		if (m_Disposed)
		{
			return;
		}

		m_RunningTime += m_UseRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
		m_Percentage = m_Time > 0f ? m_RunningTime / m_Time : 1f;
	}

	void TweenComplete()
	{
		m_Running = false;
		m_Percentage = 1f;
		Apply();
		if (m_Type == TypeValue)
		{
			CallBack("onupdate");
		}

		Dispose();
		CallBack("oncomplete");
	}

	// A new tween replaces a running one of the same kind on the object, unless it is the very same tween again
	// (as when launched every frame), in which case the new one goes. Value tweens never conflict.
	void ConflictCheck()
	{
		if (m_Type == TypeValue)
		{
			return;
		}

		foreach (iTween other in s_Tweens.ToArray())
		{
			if (other == this || other == null || other.m_Owner != m_Owner || !other.m_Running || other.m_Type != m_Type)
			{
				continue;
			}

			if (SameArgs(other.m_Args, m_Args))
			{
				Dispose();
				return;
			}

			other.Dispose();
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}

		foreach (DictionaryEntry entry in b)
		{
			if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
			{
				return false;
			}
		}

		return true;
	}

	void CallBack(string kind)
	{
		if (!m_Args.Contains(kind))
		{
			return;
		}

		string method = (string)m_Args[kind];
		if (method.Length == 0)
		{
			return;
		}

		GameObject target = m_Args.Contains(kind + "target") ? (GameObject)m_Args[kind + "target"] : m_Owner;
		if (target == null)
		{
			return;
		}

		target.SendMessage(method, m_Args[kind + "params"], SendMessageOptions.DontRequireReceiver);
	}

	#endregion

	#region Targets

	void GenerateTargets()
	{
		Transform t = transform;
		switch (m_Type)
		{
			case TypeValue:
				m_From = m_Args["from"];
				m_To = m_Args["to"];
				break;

			case TypeMove:
				m_Start = m_End = m_IsLocal ? t.localPosition : t.position;
				if (m_Args.Contains("position"))
				{
					m_End = (Vector3)m_Args["position"];
				}

				break;

			case TypeRotate:
				m_Start = t.eulerAngles;
				m_End = (Vector3)m_Args["rotation"];
				// The shortest way round on each axis.
				m_End = new Vector3(m_Start.x + ShortestAngle(m_Start.x, m_End.x), m_Start.y + ShortestAngle(m_Start.y, m_End.y), m_Start.z + ShortestAngle(m_Start.z, m_End.z));
				break;

			case TypeShake:
			case TypePunch:
				m_Start = t.position;
				m_End = (Vector3)m_Args["amount"];
				m_Applied = Vector3.zero;
				break;
		}
	}

	static float ShortestAngle(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f)
		{
			delta -= 360f;
		}
		else if (delta < -180f)
		{
			delta += 360f;
		}

		return delta;
	}

	#endregion

	#region Applying

	void Apply()
	{
		Transform t = transform;
		float p = m_Percentage;
		switch (m_Type)
		{
			case TypeValue:
				m_Args["onupdateparams"] = EaseValue(p);
				break;

			case TypeMove:
				if (m_IsLocal)
				{
					t.localPosition = Ease(m_Start, m_End, p);
				}
				else
				{
					t.position = Ease(m_Start, m_End, p);
				}

				break;

			case TypeRotate:
				t.rotation = Quaternion.Euler(Ease(m_Start, m_End, p));
				break;

			case TypeShake:
			{
				float left = 1f - p;
				Vector3 offset = new Vector3(
					UnityEngine.Random.Range(-m_End.x * left, m_End.x * left),
					UnityEngine.Random.Range(-m_End.y * left, m_End.y * left),
					UnityEngine.Random.Range(-m_End.z * left, m_End.z * left));
				t.position = m_Start + offset;
				break;
			}

			case TypePunch:
			{
				Vector3 offset = new Vector3(Punch(m_End.x, p), Punch(m_End.y, p), Punch(m_End.z, p));
				// Moved in the object's own axes by the change since last time, so other motion is kept.
				t.position += t.rotation * (offset - m_Applied);
				m_Applied = offset;
				break;
			}
		}
	}

	object EaseValue(float p)
	{
		if (m_From is Vector3)
		{
			return Ease((Vector3)m_From, (Vector3)m_To, p);
		}

		return Ease((float)m_From, (float)m_To, p);
	}

	Vector3 Ease(Vector3 start, Vector3 end, float p)
	{
		return new Vector3(Ease(start.x, end.x, p), Ease(start.y, end.y, p), Ease(start.z, end.z, p));
	}

	// Robert Penner's easing equations, with the ends exact.
	float Ease(float start, float end, float p)
	{
		if (p <= 0f)
		{
			return start;
		}

		if (p >= 1f)
		{
			return end;
		}

		double change = end - start;
		double f;
		switch (m_EaseType)
		{
			case EaseType.easeInSine:
				f = 1.0 - Math.Cos(p * Math.PI / 2.0);
				break;
			case EaseType.easeOutSine:
				f = Math.Sin(p * Math.PI / 2.0);
				break;
			case EaseType.easeInOutSine:
				f = -(Math.Cos(Math.PI * p) - 1.0) / 2.0;
				break;
			case EaseType.easeOutExpo:
				f = 1.0 - Math.Pow(2.0, -10.0 * p);
				break;
			default:
				f = p;
				break;
		}

		return (float)(start + change * f);
	}

	// iTween's punch curve: a sine wobble of period 0.3 decaying as 2^(-10 t), zero at both ends.
	static float Punch(float amplitude, float p)
	{
		if (p <= 0f || p >= 1f || amplitude == 0f)
		{
			return 0f;
		}

		const double period = 0.3;
		double wobble = Math.Pow(2.0, -10.0 * p) * Math.Sin(p * 2.0 * Math.PI / period);
		return (float)(amplitude * wobble);
	}

	#endregion

	#region Paths

	/// <summary>The point at "percent" (0..1) along the smooth (Catmull-Rom) curve through the path's points.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return Interpolate(ControlPoints(path), percent);
	}

	/// <summary>Puts the object at "percent" (0..1) along the path, in world space.</summary>
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = Interpolate(ControlPoints(path), percent);
	}

	// The path with one extra control point at each end (the first and last segments mirrored), or, for a closed
	// path, the neighbours across the join.
	static Vector3[] ControlPoints(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] points = new Vector3[n + 2];
		Array.Copy(path, 0, points, 1, n);
		if (path[0] == path[n - 1])
		{
			points[0] = path[n - 2];
			points[n + 1] = path[1];
		}
		else
		{
			points[0] = path[0] + (path[0] - path[1]);
			points[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		}

		return points;
	}

	static Vector3 Interpolate(Vector3[] points, float t)
	{
		int sections = points.Length - 3;
		int section = Math.Max(0, Math.Min((int)Math.Floor(t * sections), sections - 1));
		float u = t * sections - section;
		Vector3 a = points[section];
		Vector3 b = points[section + 1];
		Vector3 c = points[section + 2];
		Vector3 d = points[section + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	#endregion
}
