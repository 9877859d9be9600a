/*
 * Extension helpers that shift or set color channels, set a button's normal color, wrap strings in
 * TextMeshPro rich-text tags, and repeat a string to pad log columns.
 */
using UnityEngine;
using System.Text;
using Unity.VisualScripting;
using UnityEngine.UI;

public static class Ex
{
    public static Color HighLight(this Color color, float range)
    {
        // Each channel is capped at 1. The three-argument constructor sets alpha to 1, so any
        // transparency is dropped.
        return new Color(
            Mathf.Min(1, color.r + range),
            Mathf.Min(1, color.g + range),
            Mathf.Min(1, color.b + range)
        );
    }

    public static Color LowLight(this Color color, float range)
    {
        return new Color(
            Mathf.Max(0, color.r - range),
            Mathf.Max(0, color.g - range),
            Mathf.Max(0, color.b - range)
        );
    }

    public static Color ChangeAlpha(this Color color, float range)
    {
        // Only the upper bound is capped here.
        return new Color(
            color.r,
            color.g,
            color.b,
            Mathf.Min(1f, range)
        );
    }

    public static void ChangeNormalColor(this Button bt, Color curColor)
    {
        // ColorBlock is a struct, so it is changed on a copy and then assigned back.
        ColorBlock colors = bt.colors;
        colors.normalColor = curColor;
        bt.colors = colors;
    }

    public static string ChangeTextColor (this string text, Color color)
    {
        return "<color=#" + XColor.ToHexString(color) + ">" + text + "</color>";
    }

    public static string ChangeTextColor(this string text, string hexColor)
    {
        // The hex string is given without the leading '#', which is added here.
        return "<color=#" + hexColor + ">" + text + "</color>";
    }

    public static string ChangeFontSize(this string text, float fontSize)
    {
        return "<size=" + fontSize.ToString() + ">" + text + "</size>";
    }

    public static string Duplicate(this string text, int time)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // A count of zero or less gives an empty string.
        for(int i = 0; i < time; i++)
        {
            stringBuilder.Append(text);
        }
        return stringBuilder.ToString();
    }
}
