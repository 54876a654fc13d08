/*
 * Converts colors between RGB and HSV, with hue, saturation and value in 0..1. RGBToHSV finds the
 * largest channel and passes it, with the other two in hue order, to a shared helper. HSVToRGB
 * splits the hue into six sectors and builds the channels from V and three intermediate values.
 */
using UnityEngine;

public static class UtilsColor
{
    public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
    {
        // Ties go to green over blue and to red over both, so a grey such as (0.5, 0.5, 0.5) takes
        // the red branch and gets hue 0.
        if (rgbColor.b > rgbColor.g && rgbColor.b > rgbColor.r)
        {
            RGBToHSVHelper(4f, rgbColor.b, rgbColor.r, rgbColor.g, out H, out S, out V);
        }
        else if (rgbColor.g > rgbColor.r)
        {
            RGBToHSVHelper(2f, rgbColor.g, rgbColor.b, rgbColor.r, out H, out S, out V);
        }
        else
        {
            RGBToHSVHelper(0f, rgbColor.r, rgbColor.g, rgbColor.b, out H, out S, out V);
        }
    }

    private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
    {
        V = dominantcolor;
        if (V != 0f)
        {
            float min;
            if (colorone > colortwo)
            {
                min = colortwo;
            }
            else
            {
                min = colorone;
            }
            float delta = V - min;
            if (delta != 0f)
            {
                S = delta / V;
                // For cyan (0, 1, 1) green wins, so H = (2 + (1 - 0) / 1) / 6 = 0.5 and S = 1.
                H = offset + (colorone - colortwo) / delta;
            }
            else
            {
                S = 0f;
                H = offset + (colorone - colortwo);
            }
            H /= 6f;
            if (H < 0f)
            {
                // A negative hue, which comes from the red branch when blue exceeds green, wraps
                // into 0..1.
                H += 1f;
            }
        }
        else
        {
            // Black has no defined hue or saturation, so both are set to 0.
            S = 0f;
            H = 0f;
        }
    }

    public static Color HSVToRGB(float H, float S, float V)
    {
        Color color = Color.white;
        if (S == 0f)
        {
            color.r = V;
            color.g = V;
            color.b = V;
        }
        else if (V == 0f)
        {
            color.r = 0f;
            color.g = 0f;
            color.b = 0f;
        }
        else
        {
            color.r = 0f;
            color.g = 0f;
            color.b = 0f;
            float h = H * 6f;
            // For H 0.25, S 1, V 1: h is 1.5, sector 1, f 0.5, p 0, q 0.5 and t 0.5, so case 2
            // gives (0.5, 1, 0).
            int sector = (int)Mathf.Floor(h);
            float f = h - sector;
            float p = V * (1f - S);
            float q = V * (1f - S * f);
            float t = V * (1f - S * (1f - f));
            // Shifting by one lets cases 0 and 7 take hues just below 0 or at 1 and above, mapping
            // them onto the red sectors. Sectors outside -1..6 match no case and leave black.
            switch (sector + 1)
            {
                case 0:
                    color.r = V;
                    color.g = p;
                    color.b = q;
                    break;
                case 1:
                    color.r = V;
                    color.g = t;
                    color.b = p;
                    break;
                // For example, H=0.5, S=1, V=1 gives h=3 and f=0, so case 4 yields r=0, g=1,
                // b=1.
                case 2:
                    color.r = q;
                    color.g = V;
                    color.b = p;
                    break;
                case 3:
                    color.r = p;
                    color.g = V;
                    color.b = t;
                    break;
                case 4:
                    color.r = p;
                    color.g = q;
                    color.b = V;
                    break;
                case 5:
                    color.r = t;
                    color.g = p;
                    color.b = V;
                    break;
                case 6:
                    color.r = V;
                    color.g = p;
                    color.b = q;
                    break;
                case 7:
                    color.r = V;
                    color.g = t;
                    color.b = p;
                    break;
            }
            // Clamping keeps each channel in 0..1 when S or V lie outside that range.
            color.r = Mathf.Clamp(color.r, 0f, 1f);
            color.g = Mathf.Clamp(color.g, 0f, 1f);
            color.b = Mathf.Clamp(color.b, 0f, 1f);
        }
        return color;
    }
}
