using UnityEngine;

/// <summary>
/// Easing curves from start at value 0 to end at value 1, held at the ends outside 0..1.
/// </summary>
public static class Mathfx
{
    /// <summary>
    /// Smooth step: eases in and out.
    /// </summary>
    public static float Hermite(float start, float end, float value)
    {
        value = Mathf.Clamp(value, 0f, 1f);
        return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
    }

    /// <summary>
    /// Eases out along a quarter sine.
    /// </summary>
    public static float Sinerp(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, Mathf.Sin(Mathf.Clamp(value, 0f, 1f) * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Eases in along a quarter cosine.
    /// </summary>
    public static float Coserp(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(Mathf.Clamp(value, 0f, 1f) * Mathf.PI * 0.5f));
    }
}
