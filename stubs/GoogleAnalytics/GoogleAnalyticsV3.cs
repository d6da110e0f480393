// Stand-in for Google Analytics for Unity (GoogleAnalyticsV3 and its hit builders): an outside service, so it only
// records what it is told (GoogleAnalyticsV3.Recorded) and logs it with Debug.Log; nothing is ever sent.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Stand-in only: one thing the game told Google Analytics.</summary>
	public class Hit
	{
		public Hit(string kind, string category, string name, string label, long value)
		{
			Kind = kind;
			Category = category;
			Name = name;
			Label = label;
			Value = value;
		}

		/// <summary>"StartSession", "StopSession", "Screen", "Event" or "Timing".</summary>
		public string Kind { get; private set; }
		public string Category { get; private set; }
		/// <summary>The screen's name, the event's action or the timing's name.</summary>
		public string Name { get; private set; }
		public string Label { get; private set; }
		/// <summary>The event's value or the timing's interval (milliseconds).</summary>
		public long Value { get; private set; }

		public override string ToString()
		{
			return Kind + " category=" + Category + " name=" + Name + " label=" + Label + " value=" + Value;
		}
	}

	static readonly List<Hit> s_Recorded = new List<Hit>();

	/// <summary>Stand-in only: everything recorded since the start (or the last StandIn.Reset), oldest first.</summary>
	public static IReadOnlyList<Hit> Recorded { get { return s_Recorded; } }

	public string bundleVersion;

	public void StartSession()
	{
		Record(new Hit("StartSession", null, bundleVersion, null, 0));
	}

	public void StopSession()
	{
		Record(new Hit("StopSession", null, bundleVersion, null, 0));
	}

	public void LogScreen(string title)
	{
		Record(new Hit("Screen", null, title, null, 0));
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Record(new Hit("Event", builder.m_Category, builder.m_Action, builder.m_Label, builder.m_Value));
	}

	public void LogTiming(TimingHitBuilder builder)
	{
		Record(new Hit("Timing", builder.m_Category, builder.m_Name, builder.m_Label, builder.m_Interval));
	}

	static void Record(Hit hit)
	{
		s_Recorded.Add(hit);
		Debug.Log("[GoogleAnalytics stand-in] " + hit);
	}

	[ModuleInitializer]
	internal static void StandInHook()
	{
		StandIn.OnReset += () => s_Recorded.Clear();
	}
}

/// <summary>An event hit: category, action, label and value.</summary>
public class EventHitBuilder
{
	internal string m_Category = "";
	internal string m_Action = "";
	internal string m_Label = "";
	internal long m_Value;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		m_Category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		m_Action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		m_Label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue)
	{
		m_Value = eventValue;
		return this;
	}
}

/// <summary>A timing hit: category, name, label and interval (milliseconds).</summary>
public class TimingHitBuilder
{
	internal string m_Category = "";
	internal string m_Name = "";
	internal string m_Label = "";
	internal long m_Interval;

	public TimingHitBuilder SetTimingCategory(string timingCategory)
	{
		m_Category = timingCategory;
		return this;
	}

	public TimingHitBuilder SetTimingName(string timingName)
	{
		m_Name = timingName;
		return this;
	}

	public TimingHitBuilder SetTimingLabel(string timingLabel)
	{
		m_Label = timingLabel;
		return this;
	}

	public TimingHitBuilder SetTimingInterval(long timingInterval)
	{
		m_Interval = timingInterval;
		return this;
	}
}
