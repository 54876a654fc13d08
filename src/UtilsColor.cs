using UnityEngine;

public static class UtilsColor
{
    public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
    {
        // On ties, red wins over green and green wins over blue when choosing the dominant
        // channel.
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

    /// <summary>
    /// H comes out in [0,1). For example, (1, 0.5, 0): V=1, min 0, delta 1, H=(0+0.5)/6≈0.083, S=1.
    /// </summary>
    private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
    {
        V = dominantcolor;
        if (V != 0f)
        {
            float num;
            if (colorone > colortwo)
            {
                num = colortwo;
            }
            else
            {
                num = colorone;
            }
            float num2 = V - num;
            if (num2 != 0f)
            {
                S = num2 / V;
                H = offset + (colorone - colortwo) / num2;
            }
            else
            {
                S = 0f;
                // With a zero spread the channels are equal, so this adds nothing and H is just
                // the sector offset.
                H = offset + (colorone - colortwo);
            }
            H /= 6f;
            if (H < 0f)
            {
                // A negative hue only arises in the red sector (green below blue) and wraps into
                // [0,1).
                H += 1f;
            }
        }
        else
        {
            S = 0f;
            H = 0f;
        }
    }

    public static Color HSVToRGB(float H, float S, float V)
    {
        Color white = Color.white;
        // Grey comes first, so with S 0 the hue is ignored and all channels equal V.
        if (S == 0f)
        {
            white.r = V;
            white.g = V;
            white.b = V;
        }
        else if (V == 0f)
        {
            white.r = 0f;
            white.g = 0f;
            white.b = 0f;
        }
        else
        {
            white.r = 0f;
            white.g = 0f;
            white.b = 0f;
            float num = H * 6f;
            int num2 = (int)Mathf.Floor(num);
            float num3 = num - (float)num2;
            float num4 = V * (1f - S);
            float num5 = V * (1f - S * num3);
            float num6 = V * (1f - S * (1f - num3));
            int num7 = num2;
            // The sector is shifted by one so H from -1/6 up to just under 8/6 maps to a case.
            // Cases 0, 6 and 7 repeat the neighbouring sectors to wrap the hue. Outside that range
            // the colour stays black.
            switch (num7 + 1)
            {
                case 0:
                    white.r = V;
                    white.g = num4;
                    white.b = num5;
                    break;
                case 1:
                    white.r = V;
                    white.g = num6;
                    white.b = num4;
                    break;
                // For example, H=0.5, S=1, V=1 gives num=3 and f=0, so case 4 yields r=0, g=1,
                // b=1.
                case 2:
                    white.r = num5;
                    white.g = V;
                    white.b = num4;
                    break;
                case 3:
                    white.r = num4;
                    white.g = V;
                    white.b = num6;
                    break;
                case 4:
                    white.r = num4;
                    white.g = num5;
                    white.b = V;
                    break;
                case 5:
                    white.r = num6;
                    white.g = num4;
                    white.b = V;
                    break;
                case 6:
                    white.r = V;
                    white.g = num4;
                    white.b = num5;
                    break;
                case 7:
                    white.r = V;
                    white.g = num6;
                    white.b = num4;
                    break;
            }
            // Keeps channels in 0..1 when S or V lies outside that range. Alpha stays 1 from
            // Color.white.
            white.r = Mathf.Clamp(white.r, 0f, 1f);
            white.g = Mathf.Clamp(white.g, 0f, 1f);
            white.b = Mathf.Clamp(white.b, 0f, 1f);
        }
        return white;
    }
}
