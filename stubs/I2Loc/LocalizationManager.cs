// Stand-in for I2 Localization's LocalizationManager (I2.Loc): a working replacement that reads the language source
// from the CSV file I2Languages.csv in the Resources folder (UnityEngine.StandIn.ResourcesPath) and translates terms.
// File format: a header "Key,<language 1>,<language 2>,..." then one line per term; a field holding commas or
// edge spaces is in double quotes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string SourceFileName = "I2Languages.csv";

		static readonly List<string> s_Languages = new List<string>();
		static readonly Dictionary<string, string[]> s_Terms = new Dictionary<string, string[]>(StringComparer.Ordinal);
		static bool s_Loaded;
		static string s_CurrentLanguage;

		/// <summary>The language terms are translated into; the first language of the source until set. Setting a
		/// language the source lacks is ignored.</summary>
		public static string CurrentLanguage
		{
			get
			{
				InitializeIfNeeded();
				return s_CurrentLanguage;
			}
			set
			{
				InitializeIfNeeded();
				int index = GetLanguageIndex(value);
				if (index >= 0)
				{
					s_CurrentLanguage = s_Languages[index];
				}
			}
		}

		/// <summary>(Re)reads the language source file.</summary>
		public static void UpdateSources()
		{
			Load();
		}

		public static List<string> GetAllLanguages()
		{
			InitializeIfNeeded();
			return new List<string>(s_Languages);
		}

		/// <summary>Whether the source has the language (case-insensitive). The game's languages have no region, so
		/// AllowDiscartingRegion finds no more.</summary>
		public static bool HasLanguage(string Language, bool AllowDiscartingRegion, bool Initialize)
		{
			InitializeIfNeeded();
			return GetLanguageIndex(Language) >= 0;
		}

		/// <summary>The term's text in the current language, or "" for an unknown term. Right-to-left fixing is a
		/// rendering matter, so FixForRTL changes nothing here.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true)
		{
			InitializeIfNeeded();
			int index = s_Languages.IndexOf(s_CurrentLanguage);
			string[] texts;
			if (Term == null || index < 0 || !s_Terms.TryGetValue(Term, out texts))
			{
				return string.Empty;
			}

			return texts[index];
		}

		static void InitializeIfNeeded()
		{
			if (!s_Loaded)
			{
				Load();
			}
		}

		static int GetLanguageIndex(string language)
		{
			return s_Languages.FindIndex(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
		}

		static void Load()
		{
			s_Loaded = true;
			s_Languages.Clear();
			s_Terms.Clear();
			s_CurrentLanguage = null;

			string file = Path.Combine(StandIn.ResourcesPath, SourceFileName);
			if (!File.Exists(file))
			{
				Debug.LogWarning("I2 Localization: no language source at " + file);
				return;
			}

			string[] lines = File.ReadAllLines(file);
			List<string> header = ParseCsvLine(lines[0]);
			s_Languages.AddRange(header.GetRange(1, header.Count - 1));
			for (int r = 1; r < lines.Length; r++)
			{
				List<string> row = ParseCsvLine(lines[r]);
				s_Terms[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
			}

			s_CurrentLanguage = s_Languages.Count > 0 ? s_Languages[0] : null;
		}

		// Comma-separated fields; a field in double quotes may hold commas.
		static List<string> ParseCsvLine(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			foreach (char ch in line)
			{
				if (ch == '"')
				{
					quoted = !quoted;
				}
				else if (ch == ',' && !quoted)
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
				{
					field.Append(ch);
				}
			}

			fields.Add(field.ToString());
			return fields;
		}

		[ModuleInitializer]
		internal static void StandInHook()
		{
			StandIn.OnReset += () =>
			{
				s_Loaded = false;
				s_Languages.Clear();
				s_Terms.Clear();
				s_CurrentLanguage = null;
			};
		}
	}
}
