using System.Collections.Generic;

namespace FindingMonstersSaveManager
{
	/// <summary>
	/// A value SaveManager wrote under a key, with the type it was written as.
	/// </summary>
	public class ValueInfo
	{
		public enum ValueType
		{
			INT,
			STRING,
			FLOAT
		}

		public string m_Value;
		public ValueType m_Type;

		public ValueInfo(string value, ValueType type)
		{
			m_Value = value;
			m_Type = type;
		}
	}

	/// <summary>
	/// Editor-side record of the saves: every key SaveManager writes, with its value and type, until the key is deleted.
	/// </summary>
	public class SaveManagerEditorUtils
	{
		private static SaveManagerEditorUtils m_Instance;

		private Dictionary<string, ValueInfo> m_Saves = new Dictionary<string, ValueInfo>();

		public static SaveManagerEditorUtils Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new SaveManagerEditorUtils();
				}
				return m_Instance;
			}
		}

		public void RecordSave(string key, string value, ValueInfo.ValueType type)
		{
			m_Saves[key] = new ValueInfo(value, type);
		}

		public void DeleteSave(string key)
		{
			m_Saves.Remove(key);
		}
	}
}
