/*
 * Small helpers shared by the UI and the minigames: numbers with thousands commas, line breaking
 * of shaped Persian text, names made safe for save keys, angles, easing and time strings.
 * The Persian strings here are stored already shaped, in display order (as in Tools).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public static class MathHelper
{
	/// <summary>
	/// 1234567 gives "1,234,567".
	/// </summary>
	public static string GetStringWithComma(this int value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Breaks shaped right-to-left text at spaces into lines of at most lineLength characters.
	/// The text is in display order, so its end is read first: lines are filled from the end and
	/// the last part of the text becomes the first line.
	/// </summary>
	public static string BreakIntoLines(string text, int lineLength)
	{
		string[] words = text.Split(' ');
		List<string> lines = new List<string>();
		string line = string.Empty;

		for (int i = words.Length - 1; i >= 0; i--)
		{
			if (line.Length == 0)
			{
				line = words[i];
			}
			else if (line.Length + 1 + words[i].Length > lineLength)
			{
				lines.Add(line);
				line = words[i];
			}
			else
			{
				line = words[i] + " " + line;
			}
		}
		lines.Add(line);

		return string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// Keeps ASCII characters and writes every other one as 'u' and its four hex digits, so a
	/// Persian name gives a key of ASCII letters and converting the result again changes nothing.
	/// </summary>
	public static string ConvertUnicodeNameToAsciiName(string name)
	{
		StringBuilder ascii = new StringBuilder();
		foreach (char c in name)
		{
			if (c < 128)
				ascii.Append(c);
			else
				ascii.Append('u').Append(((int)c).ToString("X4"));
		}
		return ascii.ToString();
	}

	/// <summary>
	/// The angle of point around center in the x-y plane, from 0 to 360, counterclockwise from +x.
	/// </summary>
	public static float GetDegrees(Vector3 point, Vector3 center)
	{
		float degrees = Mathf.Atan2(point.y - center.y, point.x - center.x) * Mathf.Rad2Deg;
		if (degrees < 0)
			degrees += 360;
		return degrees;
	}

	/// <summary>
	/// Eases t (clamped to 0..1) by the given curve; gives 1 once t reaches 1.
	/// </summary>
	public static float GetEaseFlow(float t, NemoEaseMode mode)
	{
		t = Mathf.Clamp01(t);
		switch (mode)
		{
			case NemoEaseMode.CubicIn:
				return t * t * t;
			case NemoEaseMode.CubicOut:
				return 1 - (1 - t) * (1 - t) * (1 - t);
			case NemoEaseMode.CubicInOut:
				if (t < 0.5f)
					return 4 * t * t * t;
				return 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
			default:
				return t;
		}
	}

	/// <summary>
	/// 3725 gives "01:02:05" (hours:minutes:seconds).
	/// </summary>
	public static string GetTimeString(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		return (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Days, hours, minutes and seconds in Persian words, the parts that are not zero joined by
	/// " و ", in display order like Tools.TimeToStringFarsi (seconds written first).
	/// </summary>
	public static string GetLongTimeString(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		int[] counts = { seconds % 60, seconds / 60 % 60, seconds / 3600 % 24, seconds / 86400 };
		string[] labels = { "ﻪﯿﻧﺎﺛ ", "ﻪﻘﯿﻗﺩ ", "ﺖﻋﺎﺳ ", "ﺯﻭﺭ " };

		string text = string.Empty;
		for (int i = 0; i < counts.Length; i++)
		{
			if (counts[i] > 0)
			{
				if (text.Length > 0)
					text += " و ";
				text += labels[i] + counts[i];
			}
		}
		return text;
	}
}
