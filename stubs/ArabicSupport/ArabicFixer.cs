// Stand-in for the ArabicSupport plug-in (ArabicFixer): a small working replacement written for this project.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Presentation forms (Arabic Presentation Forms-B, numbered on from U+FE80) per letter U+0621..U+064A:
		// 1 = non-joining (isolated), 2 = right-joining (isolated, final), 4 = dual-joining (isolated, final, initial, medial),
		// 0 = no form (kept as is, joins both ways).
		const string Counts = "122224242444442222444444440000004444444224";
		static readonly int[] Bases = MakeBases();

		static int[] MakeBases()
		{
			int[] b = new int[Counts.Length];
			for (int i = 0, f = 0xFE80; i < b.Length; f += Counts[i++] - '0') b[i] = f;
			return b;
		}

		public static string Fix(string text)
		{
			return Fix(text, false, true);
		}

		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (text == null) return null;
			bool any = false;
			foreach (char c in text) if (IsLetter(c) || IsDigit(c)) any = true;
			if (!any) return text;
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string l = lines[i];
				bool cr = l.EndsWith("\r");
				lines[i] = FixLine(cr ? l.Substring(0, l.Length - 1) : l, showTashkeel, useHinduNumbers) + (cr ? "\r" : "");
			}
			return string.Join("\n", lines);
		}

		static bool IsLetter(char c) { return c >= '\u0621' && c <= '\u064A'; }
		static bool IsMark(char c) { return c >= '\u064B' && c <= '\u0652'; }
		static bool IsDigit(char c) { return (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9'); }
		static bool IsRtl(char c) { return !IsDigit(c) && ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFEFC')); }
		static int Count(char c) { return IsLetter(c) ? Counts[c - 0x621] - '0' : -1; }
		static bool JoinsNext(char c) { int n = Count(c); return n == 0 || n == 4; }
		static bool JoinsPrev(char c) { int n = Count(c); return n == 0 || n >= 2; }
		static int Alef(char c) { return c == '\u0622' ? 0 : c == '\u0623' ? 1 : c == '\u0625' ? 2 : c == '\u0627' ? 3 : -1; }

		static string FixLine(string s, bool marks, bool hindu)
		{
			// Shape into clusters: a base character followed by the marks kept with it.
			List<string> cl = new List<string>();
			bool arabic = false;
			char prev = ' ';
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (IsMark(c))
				{
					if (!marks) continue;
					if (cl.Count > 0) cl[cl.Count - 1] += c; else cl.Add(c.ToString());
					continue;
				}
				int j = i + 1;
				while (j < s.Length && IsMark(s[j])) j++;
				char next = j < s.Length ? s[j] : ' ';
				bool p = JoinsNext(prev);
				arabic |= IsLetter(c);
				prev = c;
				int n = Count(c);
				if (c == '\u0644' && Alef(next) >= 0)
				{
					cl.Add((char)(0xFEF5 + 2 * Alef(next) + (p ? 1 : 0)) + (marks ? s.Substring(i + 1, j - i - 1) : ""));
					prev = next;
					i = j;
					continue;
				}
				if (n > 0) c = (char)(Bases[c - 0x621] + (n == 4 ? (p ? 1 : 0) + (JoinsPrev(next) ? 2 : 0) : n == 2 && p ? 1 : 0));
				else if (hindu && c >= '0' && c <= '9') c = (char)(c - '0' + 0x660);
				cl.Add(c.ToString());
			}
			if (!arabic) return string.Concat(cl);

			// Right-to-left line: L = Latin letter, R = Arabic, E = number, N = neutral.
			int len = cl.Count;
			char[] t = new char[len];
			char strong = 'R';
			for (int i = 0; i < len; i++)
			{
				char c = cl[i][0];
				if (IsDigit(c)) t[i] = strong == 'L' ? 'L' : 'E';
				else if (IsRtl(c)) t[i] = strong = 'R';
				else if (char.IsLetter(c)) t[i] = strong = 'L';
				else if ((c == '.' || c == ',') && i > 0 && i + 1 < len && IsDigit(cl[i - 1][0]) && IsDigit(cl[i + 1][0])) t[i] = t[i - 1];
				else t[i] = 'N';
			}
			for (int a = 0; a < len; a++)
			{
				if (t[a] != 'N') continue;
				int b = a;
				while (b < len && t[b] == 'N') b++;
				char d = a > 0 && t[a - 1] == 'L' && b < len && t[b] == 'L' ? 'L' : 'R';
				for (; a < b; a++) t[a] = d;
			}
			// Reverse, keeping runs of Latin text and numbers in reading order.
			StringBuilder sb = new StringBuilder(s.Length);
			for (int k = len - 1; k >= 0; k--)
			{
				if (t[k] == 'R')
				{
					int m = cl[k].Length == 1 ? Mirror.IndexOf(cl[k][0]) : -1;
					sb.Append(m >= 0 ? Mirror[m ^ 1].ToString() : cl[k]);
					continue;
				}
				int st = k;
				while (st > 0 && t[st - 1] != 'R') st--;
				for (int i = st; i <= k; i++) sb.Append(cl[i]);
				k = st;
			}
			return sb.ToString();
		}

		const string Mirror = "()[]{}<>";
	}
}
