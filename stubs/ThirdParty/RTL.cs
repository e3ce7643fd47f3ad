// Stand-in for the right-to-left text assets RTLService.RTL and PersianText.PersianText. Shaping Persian text
// for display is rendering and isn't rebuilt: the text comes back as given, with its digits in the asked
// number format and, with a word wrap width, broken at spaces into lines of at most that many characters.
using System.Collections.Generic;
using System.Text;

namespace RTLService
{
    public static class RTL
    {
        public enum NumberFormat
        {
            English,
            Persian,
            PERSIAN,
            PersianIndic,
            ArabicIndic,
            Hindi,
            NotReplace
        }

        internal const string EnglishDigits = "0123456789";
        internal const string PersianDigits = "۰۱۲۳۴۵۶۷۸۹";
        const string ArabicIndicDigits = "٠١٢٣٤٥٦٧٨٩";

        /// <param name="shapingOption">A shaping option; shaping isn't done here.</param>
        public static string GetText(string text, NumberFormat numberFormat = NumberFormat.Persian, bool shapingOption = false, int wordWrap = 0)
        {
            switch (numberFormat)
            {
                case NumberFormat.English:
                    text = ReplaceDigits(text, EnglishDigits);
                    break;
                case NumberFormat.Persian:
                case NumberFormat.PERSIAN:
                case NumberFormat.PersianIndic:
                    text = ReplaceDigits(text, PersianDigits);
                    break;
                case NumberFormat.ArabicIndic:
                case NumberFormat.Hindi:
                    text = ReplaceDigits(text, ArabicIndicDigits);
                    break;
            }
            return wordWrap > 0 ? Wrap(text, wordWrap) : text;
        }

        /// <summary>
        /// Writes every digit (English, Persian or Arabic-Indic) with the given ten digits.
        /// </summary>
        internal static string ReplaceDigits(string text, string digits)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                int value = EnglishDigits.IndexOf(c);
                if (value < 0)
                    value = PersianDigits.IndexOf(c);
                if (value < 0)
                    value = ArabicIndicDigits.IndexOf(c);
                result.Append(value < 0 ? c : digits[value]);
            }
            return result.ToString();
        }

        static string Wrap(string text, int width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    if (line.Length > 0 && line.Length + 1 + word.Length > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = line.Length == 0 ? word : line + " " + word;
                }
                lines.Add(line);
            }
            return string.Join("\n", lines);
        }
    }
}

namespace PersianText
{
    public static class PersianText
    {
        public static string FromEnglishNumber(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                int value = RTLService.RTL.EnglishDigits.IndexOf(c);
                result.Append(value < 0 ? c : RTLService.RTL.PersianDigits[value]);
            }
            return result.ToString();
        }
    }
}
