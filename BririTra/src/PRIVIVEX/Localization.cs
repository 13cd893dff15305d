/*
 * Loads localized UI texts from line-based "key,text" files or an embedded resource into one
 * shared dictionary, then serves lookups by key with optional formatting. The file path reads a
 * requested language file and a default file, parses both, and fills keys missing from the
 * requested set with default entries before the shared dictionary is replaced. Separate flags
 * limit the file load and the resource load to one attempt each; ClearText resets only the file
 * flag. Language names and codes are mapped to each other through fixed string-table entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PRIVIVEX
{
	public static class Localization
	{
		public const string DEFAULT_LANGUAGE_CODE = "en";

		public const string DEFAULT_LANGUAGE_NAME = "English";

		public const string CUSTOM_LANGUAGE_CODE = "custom";

		/// <summary>
		/// Set after every file load attempt, whether it succeeded or not, so later file loads
		/// return true without reading anything.
		/// </summary>
		private static bool _hasLoaded;

		private static bool _hasLoadedFromResource;

		/// <summary>
		/// Replaced as a whole rather than modified, so a reference obtained earlier through Texts
		/// keeps the old contents.
		/// </summary>
		private static Dictionary<string, string> _texts;

		private static readonly object LoadTextLock;

		public static bool HasLoadedTranslation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _hasLoaded;
			}
		}

		public static bool HasLoadedTranslationFromResource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _hasLoadedFromResource;
			}
		}

		public static Dictionary<string, string> Texts
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _texts;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Localization()
		{
			LoadTextLock = new object();
			_hasLoaded = false;
			_hasLoadedFromResource = false;
			_texts = new Dictionary<string, string>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetText(string key)
		{
			string value = string.Empty;
			// For a missing key TryGetValue leaves value null, which the check below turns into an
			// empty string; a null key throws instead.
			_texts.TryGetValue(key, out value);
			if (value == null)
			{
				return string.Empty;
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetText(string key, params object[] args)
		{
			// A missing key gives an empty format string, so the result is empty whatever the
			// arguments.
			return string.Format(GetText(key), args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ClearText()
		{
			_texts = new Dictionary<string, string>();
			_hasLoaded = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadText(ref string[] fileLines, ref Dictionary<string, string> languageDictionary)
		{
			languageDictionary.Clear();
			bool result = true;
			bool inComment = false;
			string[] lines = fileLines;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length < 2)
				{
					continue;
				}
				if (inComment)
				{
					if (line[0] == '*' && line[1] == '/')
					{
						inComment = false;
					}
					continue;
				}
				bool skip = false;
				if (line[0] == '/' && line[1] == '/')
				{
					skip = true;
				}
				if (line[0] == '/' && line[1] == '*')
				{
					skip = true;
					if (line.IndexOf(GetStringByIndex(302)) == -1)
					{
						inComment = true;
					}
				}
				if (skip)
				{
					continue;
				}
				// The key is everything before the first comma, and the text is the trimmed
				// remainder: "Title, Hello, world" gives key "Title" and text "Hello, world". A
				// line without a comma makes the result false, but parsing continues.
				int separator = line.IndexOf(',');
				if (separator == -1)
				{
					result = false;
					continue;
				}
				string key = line.Substring(0, separator);
				string text = line.Substring(separator + 1).Trim();
				if (text.Contains(GetStringByIndex(310)))
				{
					// An escape sequence in the text becomes a real line break.
					text = text.Replace(GetStringByIndex(310), Environment.NewLine);
				}
				try
				{
					// Add throws on a duplicate key and the exception is swallowed, so the first
					// occurrence wins.
					languageDictionary.Add(key, text);
				}
				catch (Exception)
				{
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool LoadTexts(ref string[] fileLines, ref string[] defaultFileLines)
		{
			// If the primary lines fail to parse, the default lines are never parsed and the
			// shared dictionary stays unchanged.
			Dictionary<string, string> texts = new Dictionary<string, string>();
			bool result = LoadText(ref fileLines, ref texts);
			if (result && defaultFileLines.Length != 0)
			{
				Dictionary<string, string> defaultTexts = new Dictionary<string, string>();
				result = LoadText(ref defaultFileLines, ref defaultTexts);
				if (result)
				{
					// Defaults only fill gaps and never overwrite a translated entry.
					foreach (string key in defaultTexts.Keys)
					{
						if (!texts.ContainsKey(key))
						{
							try
							{
								texts.Add(key, defaultTexts[key]);
							}
							catch (Exception)
							{
								result = false;
							}
						}
					}
				}
			}
			// The shared dictionary is swapped in only on full success.
			if (result)
			{
				_texts = texts;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetLanguageCodeList(string path, string extension)
		{
			List<string> codes = new List<string>();
			try
			{
				// Directory.GetFiles returns paths that start with the given path, so the code is
				// the part between that prefix and the extension: "lang\\de.txt" with path
				// "lang\\" and ".txt" gives "de". Any error, such as a missing folder, yields an
				// empty list.
				foreach (string file in Directory.GetFiles(path, GetStringByIndex(318) + extension))
				{
					string code = file.Substring(path.Length, file.Length - path.Length - extension.Length);
					codes.Add(code);
				}
				codes.Sort();
			}
			catch (Exception)
			{
			}
			return codes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadLanguageTextFile(string languagePath, string languageCode, string defaultLanguagePath)
		{
			string filePath = languagePath + languageCode + GetStringByIndex(324);
			string defaultFilePath = defaultLanguagePath + GetStringByIndex(336);
			return LoadText(filePath, defaultFilePath);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadTextFile(string languageCode, string path = "", string subfolder = "languages\\", string extension = ".txt")
		{
			// With code "de" and the defaults this is "languages\\de.txt".
			string filePath = path + subfolder + languageCode + extension;
			string defaultFilePath = path + subfolder + GetStringByIndex(352) + extension;
			return LoadText(filePath, defaultFilePath);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadTextFiles(string languageCode, string path = "", string subfolder = "languages\\", string extension = ".txt")
		{
			return LoadTextFile(languageCode, path, subfolder, extension);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetLanguageCode(string languageName)
		{
			// Comparison ignores case. An unmatched name is returned unchanged. The custom name is
			// checked last and only for non-empty input.
			string code = languageName;
			string name = code.ToLowerInvariant();
			if (name.Equals(GetStringByIndex(360)))
			{
				code = GetStringByIndex(378);
			}
			else if (name.Equals(GetStringByIndex(386)))
			{
				code = GetStringByIndex(406);
			}
			else if (name.Equals(GetStringByIndex(414)))
			{
				code = GetStringByIndex(432);
			}
			else if (name.Equals(GetStringByIndex(440)))
			{
				code = GetStringByIndex(352);
			}
			else if (name.Equals(GetStringByIndex(458)))
			{
				code = GetStringByIndex(468);
			}
			else if (name.Equals(GetStringByIndex(476)))
			{
				code = GetStringByIndex(500);
			}
			else if (name.Equals(GetStringByIndex(508)))
			{
				code = GetStringByIndex(530);
			}
			else if (name.Equals(GetCustomLanguageName().ToLowerInvariant()) && !code.Equals(""))
			{
				code = GetStringByIndex(538);
			}
			return code;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetLanguageName(string languageCode)
		{
			// Unknown codes give an empty string.
			string code = languageCode.ToLowerInvariant();
			if (code.Equals(GetStringByIndex(378)))
			{
				return GetStringByIndex(554);
			}
			if (code.Equals(GetStringByIndex(406)))
			{
				return GetStringByIndex(572);
			}
			if (code.Equals(GetStringByIndex(432)))
			{
				return GetStringByIndex(592);
			}
			if (code.Equals(GetStringByIndex(352)))
			{
				return GetStringByIndex(610);
			}
			if (code.Equals(GetStringByIndex(468)))
			{
				return GetStringByIndex(458);
			}
			if (code.Equals(GetStringByIndex(500)))
			{
				return GetStringByIndex(628);
			}
			if (code.Equals(GetStringByIndex(530)))
			{
				return GetStringByIndex(652);
			}
			if (code.Equals(GetStringByIndex(538)))
			{
				return GetCustomLanguageName();
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadText(string filePath, string defaultFilePath)
		{
			// Once a load has been attempted, this returns true even if that attempt failed;
			// ClearText must be called before a reload.
			if (_hasLoaded)
			{
				return true;
			}
			bool result;
			try
			{
				string[] fileLines = new string[0];
				try
				{
					// A missing primary file leaves zero lines, which parse successfully into an
					// empty set, so every text then comes from the default file.
					fileLines = File.ReadAllLines(filePath);
				}
				catch
				{
				}
				string[] defaultFileLines = new string[0];
				// If both paths are the same, the file is not read twice. A failure reading the
				// default file reaches the outer catch and returns false.
				if (filePath != defaultFilePath)
				{
					defaultFileLines = File.ReadAllLines(defaultFilePath);
				}
				result = LoadTexts(ref fileLines, ref defaultFileLines);
			}
			catch (Exception)
			{
				result = false;
			}
			_hasLoaded = true;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LoadTextFromResource(string resourceName)
		{
			if (_hasLoadedFromResource)
			{
				return true;
			}
			bool result = false;
			try
			{
				// A missing resource makes GetManifestResourceStream return null, and the
				// StreamReader constructor then throws, which is caught and leaves the result
				// false.
				using (StreamReader reader = new StreamReader(Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName)))
				{
					List<string> lines = new List<string>();
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						lines.Add(line);
					}
					string[] fileLines = lines.ToArray();
					// Resource texts are loaded without any default fallback.
					string[] defaultFileLines = new string[0];
					result = LoadTexts(ref fileLines, ref defaultFileLines);
				}
			}
			catch (Exception)
			{
			}
			_hasLoadedFromResource = true;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetCustomLanguageName()
		{
			// The custom language name is itself a translated text, so it stays empty until some
			// texts are loaded.
			return GetText(GetStringByIndex(674));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetStringByIndex(int index)
		{
			return (string)ResourceLookup.StringResources.GetString(index);
		}
	}
}
