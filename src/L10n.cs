/*
 * Loads a comma-separated localization table from resources into a static key-to-text map shared
 * by every lookup. Prepare fills the map and must run before lookups. It reads the column whose
 * header matches the language and falls back to the Keys column. Localize returns the key itself
 * when it is missing. LocalizeFormat also fills in format arguments and resolves bracketed plural
 * forms.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Text.RegularExpressions;
using DeadlyRun.Utils;
using Base.Configs;

public class L10n : GameGlobalMonoBehaviour<L10n>
{
	static IDictionary<string, string> texts = new Dictionary<string, string>();
	const string LocKitName = "l10n_new";
	static string language;
	const string DefaultLanguage = "Keys";

	public static List<SystemLanguage> Languages
	{
		get
		{
			return new List<SystemLanguage>{ SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.Ukrainian};
		}
	}

	public void Prepare(SystemLanguage lang)
	{
		language = lang.ToString();
		texts.Clear();
		string l10n = FileUtils.ReadFileFromResources(LocKitName);
		// Splitting on both '\r' and '\n' and dropping empty entries keeps CRLF line endings and
		// blank lines from producing empty rows.
		string[] lines = l10n.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
		List<string> header = lines[0].Split(new[] { ',' }).ToList();
		if (!header.Contains(language))
		{
			Debug.Log(string.Format("There is no localization for {0} language in LocKit, using default {1} language", language, DefaultLanguage));
			language = DefaultLanguage;
		}
		int indexOfLang = header.IndexOf(language);
		for (int i = 1; i < lines.Length; ++i)
		{
			// This is a plain comma split with no quoting, so a cell holding a comma shifts every
			// later column.
			string[] row = lines[i].Split(new[] { ',' });
			string key = row[0];
			// For a duplicate key, the later row overwrites the earlier one.
			texts[key] = row[indexOfLang];
		}

		Debug.Log(string.Format("{0} localization loaded", language));
	}



	public static string Localize(string key)
	{
		// Table keys store line breaks as a literal backslash-n, so real breaks are escaped before
		// the lookup and turned back into breaks in the result.
		key = key.Replace("\n", "\\n");
		string text = null;
		if(texts.ContainsKey(key))
			text = texts[key];
		else
			text = key;
		return text.Replace("\\n","\n");
	}

	public static string LocalizeFormat(string key, params object[] args)
	{
		// Line breaks are matched and converted back as in Localize.
		key = key.Replace("\n", "\\n");
		string result = string.Format((texts.ContainsKey(key) ? texts[key] : key).Replace("\\n", "\n"), args);

		// This matches [n|one|few] or [n|one|few|many], where n is a single-digit argument index.
		var regex = new Regex(@"\[(?<ref>\d)\|(?<single>.*?)\|(?<plural2>.*?)(?:\|(?<plural5>.*?)\]|\])", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		// Each pass resolves the first match and replaces every identical occurrence of it. The
		// loop repeats until no bracket construct remains.
		while (true)
		{
			var matches = regex.Matches(result);
			if (matches.Count > 0)
			{
				var match = matches[0];
				var argPos = match.Groups["ref"].Value;
				var singleMatch = match.Groups["single"].Value;
				var plural2Match = match.Groups["plural2"].Value;
				// With no fourth form, the few form is also used for the many case.
				var plural5Match = match.Groups["plural5"].Success ? match.Groups["plural5"].Value : plural2Match;
				int argNumber;
				if (!int.TryParse(argPos, out argNumber))
				{
					Debug.LogError(string.Format("Cannot parse argument number in plural forms construction {0}, {1}. Replacing with plural5 form.", match.Value, argPos));
					result = result.Replace(match.Value, match.Result(plural5Match));
					continue;
				}
				if (args.Length <= argNumber)
				{
					Debug.LogError(string.Format("Not enough parameters in localized string. Number of parameters is {0}, but argNumber is {1} in plural forms construction {2}. Replacing with plural5 form.", args.Length, argNumber, match.Value));
					result = result.Replace(match.Value, match.Result(plural5Match));
					continue;
				}
				int number;
				// The argument is parsed from its ToString text, so a value like 1.5 falls back to
				// the many form.
				if (!int.TryParse(args[argNumber].ToString(), out number))
				{
					Debug.LogError(string.Format("Cannot parse argument {0}, which is {1}. Problem in plural forms construction {2}. Replacing it with plural5 form.",
						argNumber, args[argNumber], match.Value));
					result = result.Replace(match.Value, match.Result(plural5Match));
					continue;
				}
				// Example: 112 gives 12, which is in 11–19, so it takes the many form. For 23, 23
				// % 100 is 23, which is not in 11–19, then 23 % 10 is 3, so it takes the few form.
				// For 21 the remainder is 1, so it takes the single form. A negative value such as
				// -21 gives -1 and takes the many form.
				number = number % 100;
				if (number > 10 && number < 20)
				{
					result = result.Replace(match.Value, match.Result(plural5Match));
					continue;
				}
				number = number % 10;
				if (number > 1 && number < 5)
				{
					result = result.Replace(match.Value, match.Result(plural2Match));
					continue;
				}
				if (number == 1)
				{
					result = result.Replace(match.Value, match.Result(singleMatch));
					continue;
				}
				result = result.Replace(match.Value, match.Result(plural5Match));
			}
			else
				break;
		}
		return result;
	}
}
