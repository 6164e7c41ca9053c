/*
 * Adds string conversions that never throw: any text the standard TryParse rejects, null included,
 * yields false or 0.
 */
using UnityEngine;

public static class Extension
{
    public static bool ToBool(this string value)
    {
        bool result;
        if (bool.TryParse(value, out result))
        {
            return result;
        }

        return false;
    }

    public static float ToFloat(this string value)
    {
        float result;
        // Parsing follows the current culture, so "1.5" can be rejected and give 0 on devices that
        // use a decimal comma.
        if (float.TryParse(value, out result))
        {
            return result;
        }

        return 0;
    }

    public static int ToInt(this string value)
    {
        int result;
        if (int.TryParse(value, out result))
        {
            return result;
        }

        return 0;
    }
}
