// Stand-in for ArabicSupport: ArabicFixer, Arabic letters to their joined presentation forms, laid out for left-to-right display.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Letter -> isolated presentation form and number of forms (isolated, final[, initial, medial]).
		static readonly Dictionary<char, int[]> forms = new Dictionary<char, int[]>
		{
			{ '\u0621', new[] { 0xFE80, 1 } }, { '\u0622', new[] { 0xFE81, 2 } }, { '\u0623', new[] { 0xFE83, 2 } },
			{ '\u0624', new[] { 0xFE85, 2 } }, { '\u0625', new[] { 0xFE87, 2 } }, { '\u0626', new[] { 0xFE89, 4 } },
			{ '\u0627', new[] { 0xFE8D, 2 } }, { '\u0628', new[] { 0xFE8F, 4 } }, { '\u0629', new[] { 0xFE93, 2 } },
			{ '\u062A', new[] { 0xFE95, 4 } }, { '\u062B', new[] { 0xFE99, 4 } }, { '\u062C', new[] { 0xFE9D, 4 } },
			{ '\u062D', new[] { 0xFEA1, 4 } }, { '\u062E', new[] { 0xFEA5, 4 } }, { '\u062F', new[] { 0xFEA9, 2 } },
			{ '\u0630', new[] { 0xFEAB, 2 } }, { '\u0631', new[] { 0xFEAD, 2 } }, { '\u0632', new[] { 0xFEAF, 2 } },
			{ '\u0633', new[] { 0xFEB1, 4 } }, { '\u0634', new[] { 0xFEB5, 4 } }, { '\u0635', new[] { 0xFEB9, 4 } },
			{ '\u0636', new[] { 0xFEBD, 4 } }, { '\u0637', new[] { 0xFEC1, 4 } }, { '\u0638', new[] { 0xFEC5, 4 } },
			{ '\u0639', new[] { 0xFEC9, 4 } }, { '\u063A', new[] { 0xFECD, 4 } }, { '\u0641', new[] { 0xFED1, 4 } },
			{ '\u0642', new[] { 0xFED5, 4 } }, { '\u0643', new[] { 0xFED9, 4 } }, { '\u0644', new[] { 0xFEDD, 4 } },
			{ '\u0645', new[] { 0xFEE1, 4 } }, { '\u0646', new[] { 0xFEE5, 4 } }, { '\u0647', new[] { 0xFEE9, 4 } },
			{ '\u0648', new[] { 0xFEED, 2 } }, { '\u0649', new[] { 0xFEEF, 2 } }, { '\u064A', new[] { 0xFEF1, 4 } },
			// Persian letters
			{ '\u067E', new[] { 0xFB56, 4 } }, { '\u0686', new[] { 0xFB7A, 4 } }, { '\u0698', new[] { 0xFB8A, 2 } },
			{ '\u06A9', new[] { 0xFB8E, 4 } }, { '\u06AF', new[] { 0xFB92, 4 } }, { '\u06CC', new[] { 0xFBFC, 4 } },
		};

		// Alef kind after lam -> isolated lam-alef ligature (final form is the next code point).
		static readonly Dictionary<char, int> lamAlef = new Dictionary<char, int>
		{
			{ '\u0622', 0xFEF5 }, { '\u0623', 0xFEF7 }, { '\u0625', 0xFEF9 }, { '\u0627', 0xFEFB },
		};

		const char Lam = '\u0644';
		const char Tatweel = '\u0640';

		public static string Fix(string str)
		{
			return Fix(str, false, true);
		}

		/// <summary>
		/// Joins the Arabic letters of each line and reverses the line for left-to-right display;
		/// runs of Latin letters and numbers keep their reading order. Lines without Arabic are left as they are.
		/// </summary>
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(str))
			{
				return str;
			}
			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
			}
			return string.Join("\n", lines);
		}

		static bool IsTashkeel(char c)
		{
			return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
		}

		static bool IsArabic(char c)
		{
			return (c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		// Can this letter connect to the letter before it?
		static bool JoinsBefore(char c)
		{
			int[] f;
			return c == Tatweel || (forms.TryGetValue(c, out f) && f[1] > 1);
		}

		// Can this letter connect to the letter after it?
		static bool JoinsAfter(char c)
		{
			int[] f;
			return c == Tatweel || (forms.TryGetValue(c, out f) && f[1] == 4);
		}

		static int NextLetter(string s, int i)
		{
			for (int j = i + 1; j < s.Length; j++)
			{
				if (!IsTashkeel(s[j]))
				{
					return j;
				}
			}
			return -1;
		}

		static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
		{
			bool hasArabic = false;
			foreach (char c in line)
			{
				if (forms.ContainsKey(c))
				{
					hasArabic = true;
					break;
				}
			}
			if (!hasArabic)
			{
				return line;
			}

			// Shape in reading order.
			StringBuilder shaped = new StringBuilder(line.Length);
			char prev = '\0';
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (IsTashkeel(c))
				{
					if (showTashkeel)
					{
						shaped.Append(c);
					}
					continue;
				}
				if (useHinduNumbers && c >= '0' && c <= '9')
				{
					shaped.Append((char)('\u0660' + (c - '0')));
					prev = c;
					continue;
				}
				int[] f;
				if (!forms.TryGetValue(c, out f))
				{
					shaped.Append(c);
					prev = c;
					continue;
				}
				bool joinPrev = JoinsAfter(prev) && f[1] > 1;
				int n = NextLetter(line, i);
				char next = n >= 0 ? line[n] : '\0';
				int ligature;
				if (c == Lam && lamAlef.TryGetValue(next, out ligature))
				{
					shaped.Append((char)(ligature + (joinPrev ? 1 : 0)));
					for (int j = i + 1; j < n; j++)
					{
						if (showTashkeel)
						{
							shaped.Append(line[j]);
						}
					}
					i = n;
					prev = next;
					continue;
				}
				bool joinNext = f[1] == 4 && JoinsBefore(next);
				int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
				shaped.Append((char)(f[0] + form));
				prev = c;
			}

			// Lay out for left-to-right display: reverse, then put left-to-right runs back in reading order.
			char[] chars = shaped.ToString().ToCharArray();
			System.Array.Reverse(chars);
			for (int i = 0; i < chars.Length; i++)
			{
				if (!IsLeftToRight(chars[i]))
				{
					chars[i] = Mirror(chars[i]);
					continue;
				}
				int end = i;
				for (int j = i + 1; j < chars.Length && !IsArabicLetter(chars[j]); j++)
				{
					if (IsLeftToRight(chars[j]))
					{
						end = j;
					}
				}
				System.Array.Reverse(chars, i, end - i + 1);
				i = end;
			}
			return new string(chars);
		}

		static bool IsLeftToRight(char c)
		{
			return char.IsLetterOrDigit(c) && (!IsArabic(c) || (c >= '\u0660' && c <= '\u0669'));
		}

		static bool IsArabicLetter(char c)
		{
			return IsArabic(c) && !(c >= '\u0660' && c <= '\u0669');
		}

		static char Mirror(char c)
		{
			switch (c)
			{
				case '(': return ')';
				case ')': return '(';
				case '[': return ']';
				case ']': return '[';
				case '{': return '}';
				case '}': return '{';
				case '<': return '>';
				case '>': return '<';
				default: return c;
			}
		}
	}
}
