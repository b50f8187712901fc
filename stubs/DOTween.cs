// Stand-in for DOTween: linear tweens that Engine.Frame advances, after their delay.
using UnityEngine;

namespace DG.Tweening;

public static class ShortcutExtensions
{
    /// <summary>
    /// The snapping argument is ignored here; in DOTween, true rounds the tweened values to whole
    /// numbers.
    /// </summary>
    public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
        new(() => ref target.position, endValue, duration);

    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
        new(() => ref target.localScale, endValue, duration);

    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
        new(() => ref target.eulerAngles, endValue, duration);
}

public delegate ref Vector3 TweenedValue();

public class Tweener
{
    internal static readonly List<Tweener> Active = new();
    readonly TweenedValue value;
    readonly Vector3 end;
    readonly float duration;
    Vector3? start;
    float delay, elapsed;
    Action onComplete;

    internal Tweener(TweenedValue value, Vector3 end, float duration)
    {
        (this.value, this.end, this.duration) = (value, end, duration);
        Active.Add(this);
    }

    public Tweener SetDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public Tweener OnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    internal static void Advance()
    {
        foreach (var tween in Active.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay) continue;
            var (a, b) = (tween.start ??= tween.value(), tween.end);
            float done = Math.Min(1f, (tween.elapsed - tween.delay) / tween.duration);
            // Values move linearly in this stub; DOTween's default ease is OutQuad.
            tween.value() = done < 1f ? new Vector3(a.x + (b.x - a.x) * done, a.y + (b.y - a.y) * done, a.z + (b.z - a.z) * done) : b;
            if (done < 1f) continue;
            Active.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
