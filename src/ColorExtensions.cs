/*
 * Packs a colour into one int as alpha, red, green and blue bytes from high to low, after
 * converting the 0–1 float channels to 0–255 bytes.
 */
using UnityEngine;

public static class ColorExtensions
{
    /// <summary>
    /// Returns concatenated 32-bit ARGB value of the converted color.
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static int GetArgb(this Color color)
    {
        Color32 color32 = color;

        return color32.a << 24 | color32.r << 16 | color32.g << 8 | color32.b;
    }
}
