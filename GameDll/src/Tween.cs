/// <summary>
/// Easing curves: t is the time since the start, b the start value, c the change and d the
/// duration; each returns the value at t (b at t = 0, b + c at t = d).
/// </summary>
internal static class Tween
{
    internal static class Linear
    {
        internal static float linear(float t, float b, float c, float d)
        {
            return c * t / d + b;
        }
    }

    internal static class Quad
    {
        internal static float easeOut(float t, float b, float c, float d)
        {
            t /= d;
            return -c * t * (t - 2f) + b;
        }
    }

    internal static class Cubic
    {
        internal static float easeInOut(float t, float b, float c, float d)
        {
            t /= d / 2f;
            if (t < 1f)
            {
                return c / 2f * t * t * t + b;
            }
            t -= 2f;
            return c / 2f * (t * t * t + 2f) + b;
        }
    }

    internal static class Back
    {
        // s sets how far the value first moves back before heading for b + c.
        internal static float easeIn(float t, float b, float c, float d, float s = 1.70158f)
        {
            t /= d;
            return c * t * t * ((s + 1f) * t - s) + b;
        }
    }
}
