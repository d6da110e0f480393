// Stand-in for I2 Localization's LocalizationManager (I2.Loc): a working replacement that reads the language source
// from the CSV file I2Languages.csv in the Resources folder (UnityEngine.StandIn.ResourcesPath) and translates terms.
// File format (RFC 4180): a header "Key,<language 1>,<language 2>,..." then one row per term; columns headed "Type" or
// "Desc" (as in I2's own CSV export) are not languages and are skipped.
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
		/// language the source lacks is ignored; "English (Canada)" selects "English" when only that is there.</summary>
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
				int index = GetLanguageIndex(value, true);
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

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			InitializeIfNeeded();
			return new List<string>(s_Languages);
		}

		/// <summary>Whether the source has the language (case-insensitive; with AllowDiscartingRegion, also when only
		/// the names without their region, "English (Canada)" / "English", match).</summary>
		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			if (Initialize)
			{
				InitializeIfNeeded();
			}

			return GetLanguageIndex(Language, AllowDiscartingRegion) >= 0;
		}

		/// <summary>The term's text in the current language, or "" for an unknown term. Right-to-left fixing is a
		/// rendering matter, so FixForRTL changes nothing here.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true)
		{
			InitializeIfNeeded();
			if (string.IsNullOrEmpty(Term))
			{
				return string.Empty;
			}

			int index = s_CurrentLanguage == null ? -1 : s_Languages.IndexOf(s_CurrentLanguage);
			string[] texts;
			if (index < 0 || !s_Terms.TryGetValue(Term, out texts))
			{
				return string.Empty;
			}

			return texts[index] ?? string.Empty;
		}

		static void InitializeIfNeeded()
		{
			if (!s_Loaded)
			{
				Load();
			}
		}

		static int GetLanguageIndex(string language, bool allowDiscardingRegion)
		{
			if (string.IsNullOrEmpty(language))
			{
				return -1;
			}

			for (int i = 0; i < s_Languages.Count; i++)
			{
				if (string.Equals(s_Languages[i], language, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}

			if (allowDiscardingRegion)
			{
				string wanted = WithoutRegion(language);
				for (int i = 0; i < s_Languages.Count; i++)
				{
					if (string.Equals(WithoutRegion(s_Languages[i]), wanted, StringComparison.OrdinalIgnoreCase))
					{
						return i;
					}
				}
			}

			return -1;
		}

		// "English (Canada)" -> "English"
		static string WithoutRegion(string language)
		{
			int cut = language.IndexOfAny(new[] { '(', '/', '\\', '[', ',', '{' });
			return cut < 0 ? language.Trim() : language.Substring(0, cut).Trim();
		}

		static void Load()
		{
			s_Loaded = true;
			string previous = s_CurrentLanguage;
			s_Languages.Clear();
			s_Terms.Clear();
			s_CurrentLanguage = null;

			string file = Path.Combine(StandIn.ResourcesPath, SourceFileName);
			if (!File.Exists(file))
			{
				Debug.LogWarning("I2 Localization: no language source at " + file);
				return;
			}

			List<List<string>> rows = ParseCsv(File.ReadAllText(file));
			if (rows.Count == 0)
			{
				Debug.LogWarning("I2 Localization: the language source " + file + " is empty");
				return;
			}

			// Header: which columns hold languages.
			List<string> header = rows[0];
			List<int> columns = new List<int>();
			for (int c = 1; c < header.Count; c++)
			{
				string name = header[c].Trim();
				if (name.Length == 0 || name.Equals("Type", StringComparison.OrdinalIgnoreCase) || name.Equals("Desc", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}

				s_Languages.Add(name);
				columns.Add(c);
			}

			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				string key = row[0].Trim();
				if (key.Length == 0)
				{
					continue;
				}

				string[] texts = new string[columns.Count];
				for (int l = 0; l < columns.Count; l++)
				{
					texts[l] = columns[l] < row.Count ? row[columns[l]] : string.Empty;
				}

				s_Terms[key] = texts;
			}

			// Keep the language chosen before a reload when the source still has it.
			int kept = GetLanguageIndex(previous, false);
			s_CurrentLanguage = kept >= 0 ? s_Languages[kept] : (s_Languages.Count > 0 ? s_Languages[0] : null);
		}

		// RFC 4180: comma-separated fields; a quoted field may hold commas, newlines and doubled quotes; lines end
		// with CRLF or LF. Blank lines are skipped.
		static List<List<string>> ParseCsv(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			bool fieldWasQuoted = false;
			int i = 0;
			if (text.Length > 0 && text[0] == '\uFEFF')
			{
				i = 1;
			}

			for (; i < text.Length; i++)
			{
				char ch = text[i];
				if (quoted)
				{
					if (ch == '"')
					{
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							field.Append('"');
							i++;
						}
						else
						{
							quoted = false;
						}
					}
					else
					{
						field.Append(ch);
					}
				}
				else if (ch == '"' && field.Length == 0 && !fieldWasQuoted)
				{
					quoted = true;
					fieldWasQuoted = true;
				}
				else if (ch == ',')
				{
					row.Add(field.ToString());
					field.Clear();
					fieldWasQuoted = false;
				}
				else if (ch == '\r' || ch == '\n')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}

					EndRow(rows, row, field, fieldWasQuoted);
					row = new List<string>();
					field.Clear();
					fieldWasQuoted = false;
				}
				else
				{
					field.Append(ch);
				}
			}

			EndRow(rows, row, field, fieldWasQuoted);
			return rows;
		}

		static void EndRow(List<List<string>> rows, List<string> row, StringBuilder field, bool fieldWasQuoted)
		{
			if (row.Count == 0 && field.Length == 0 && !fieldWasQuoted)
			{
				return;
			}

			row.Add(field.ToString());
			rows.Add(row);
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
