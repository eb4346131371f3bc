/*
 * Holds the translation table and turns an English source string into Chinese. Each Entry records
 * the English text for one token, and entries with {n} placeholders get an anchored regex that
 * captures the numbers in those slots. TryTranslate returns the fixed Chinese for static entries.
 * For dynamic entries it fills the Chinese template from the captured numbers and rejects the
 * result unless its tags and numbers match the English. TranslateLabels does plain text
 * replacement for tooltip labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Rota2Zh {
    public sealed class Entry {
        public readonly string Owner;
        public readonly string Token;
        public readonly string English;
        public readonly string Chinese;
        internal readonly Regex Pattern;
        internal readonly bool Dynamic;

        static readonly Regex Parameter = new Regex(@"\{(\d+)\}");
        public Entry(string owner, string token, string english, string chinese) {
            Owner = owner; Token = token; English = english; Chinese = chinese;
            // An entry is dynamic when its English text contains at least one {n} placeholder.
            Dynamic = Parameter.IsMatch(english);
            if (!Dynamic) return;
            var pattern = new StringBuilder(@"\A");
            int last = 0;
            // Literal text is escaped, and each placeholder becomes a named group p<n> for a
            // signed number; for example, "Gain {0}% speed" matches "Gain 12.5% speed" with p0 =
            // 12.5.
            foreach (Match match in Parameter.Matches(english)) {
                pattern.Append(Regex.Escape(english.Substring(last, match.Index - last)));
                pattern.Append("(?<p" + match.Groups[1].Value + @">[-+]?\d[\d.,]*(?:[eE][-+]?\d+)?)");
                last = match.Index + match.Length;
            }
            pattern.Append(Regex.Escape(english.Substring(last))).Append(@"\z");
            // The 60 ms timeout bounds matching; a timeout throws, and AfterLookup catches it.
            Pattern = new Regex(pattern.ToString(), RegexOptions.CultureInvariant,
                TimeSpan.FromMilliseconds(60));
        }
    }

    public static class Translation {
        public static IEnumerable<Entry> All => GeneratedData.Entries;
        static readonly Dictionary<string, Entry> Entries =
            GeneratedData.Entries.ToDictionary(e => e.Token, StringComparer.Ordinal);
        static readonly Regex Parameter = new Regex(@"\{(\d+)\}");
        static readonly Regex Tags = new Regex("<[^>]*>");
        static readonly Regex Numbers = new Regex(@"\d+(?:[.,]\d+)*(?:[eE][-+]?\d+)?");

        public static bool TryTranslate(string token, string english, out string chinese) {
            // On any failure, chinese keeps the English text and false is returned.
            chinese = english;
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(english) ||
                !Entries.TryGetValue(token, out Entry entry)) return false;
            if (!entry.Dynamic) {
                // A static entry requires the source to equal the recorded English exactly.
                if (english != entry.English) return false;
                chinese = entry.Chinese;
                return true;
            }
            Match match = entry.Pattern.Match(english);
            if (!match.Success) return false;
            // Each {n} in the Chinese is replaced by capture p<n>; a placeholder with no such
            // group becomes empty.
            string result = Parameter.Replace(entry.Chinese, p => match.Groups["p" + p.Groups[1].Value].Value);
            // The sorted tags and number substrings of the English and the result must be equal,
            // so a dropped, duplicated or changed value or tag rejects the translation.
            if (!Tags.Matches(english).Cast<Match>().Select(m => m.Value).OrderBy(s => s, StringComparer.Ordinal)
                    .SequenceEqual(Tags.Matches(result).Cast<Match>().Select(m => m.Value).OrderBy(s => s, StringComparer.Ordinal)) ||
                !Numbers.Matches(english).Cast<Match>().Select(m => m.Value).OrderBy(s => s, StringComparer.Ordinal)
                    .SequenceEqual(Numbers.Matches(result).Cast<Match>().Select(m => m.Value).OrderBy(s => s, StringComparer.Ordinal)))
                return false;
            chinese = result;
            return true;
        }

        public static string TranslateLabels(string text) {
            if (string.IsNullOrEmpty(text)) return text;
            // Replacements run in the order of GeneratedData.Labels, each one working on the
            // output of the previous.
            foreach (KeyValuePair<string, string> pair in GeneratedData.Labels)
                text = text.Replace(pair.Key, pair.Value);
            return text;
        }
    }
}
