// Stand-in for the easing functions script: each ease maps a value from 0 to 1 between start and end.
public static class EasingFunction
{
    public enum Ease { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad }

    public delegate float Function(float start, float end, float value);

    public static Function GetEasingFunction(Ease ease)
    {
        switch (ease)
        {
            case Ease.EaseInQuad: return (s, e, v) => s + (e - s) * v * v;
            case Ease.EaseOutQuad: return (s, e, v) => s - (e - s) * v * (v - 2);
            case Ease.EaseInOutQuad: return (s, e, v) => v < 0.5f ? s + (e - s) * 2 * v * v : s + (e - s) * (1 - 2 * (1 - v) * (1 - v));
            default: return (s, e, v) => s + (e - s) * v;
        }
    }
}
