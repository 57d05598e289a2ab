// Replacement for the DOTween library (DG.Tweening): the shortcut tweens on engine objects that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Float(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return DOTween.Add(new Tweener<float>(target, getter, setter, end, duration, Mathf.LerpUnclamped, (a, b) => a + b));
        }

        static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return DOTween.Add(new Tweener<Vector3>(target, getter, setter, end, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        }

        static Tweener Fade(object target, Func<Color> getter, Action<Color> setter, float alpha, float duration)
        {
            return Float(target, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, alpha, duration);
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = Snap(x, snapping); target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, unlike DOTween, which rounds the position
            // when it is set.
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
            Action<Quaternion> set = q => { if (local) { target.localRotation = q; } else { target.rotation = q; } };
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                return Float(target, () => { start = get(); return 0f; }, f => set(start * Quaternion.Euler(endValue * f)), 1f, duration);
            }
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return Float(target, () =>
            {
                from = get().eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    to = new Vector3(from.x + Mathf.DeltaAngle(from.x, endValue.x), from.y + Mathf.DeltaAngle(from.y, endValue.y), from.z + Mathf.DeltaAngle(from.z, endValue.z));
                }
                return 0f;
            }, f => set(Quaternion.Euler(Vector3.LerpUnclamped(from, to, f))), 1f, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Add(new Tweener<Quaternion>(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped, null));
        }

        static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            int jumps = Mathf.Max(1, numJumps);
            Tweener path = Float(target, () => { start = get(); return 0f; }, f =>
            {
                float hop = f * jumps - Mathf.Floor(f * jumps);
                float lift = f >= 1f ? 0f : 4f * jumpPower * hop * (1f - hop);
                set(Vector3.LerpUnclamped(start, endValue, f) + new Vector3(0f, lift, 0f));
            }, 1f, duration).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(path);
            s.target = target;
            return s;
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // Snapping is ignored in both jump shortcuts, unlike DOTween, which rounds the jump's
            // values when it is set.
            return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            // The random source is seeded with vibrato, so the same vibrato always gives the same
            // shake pattern. DOTween draws random directions on each call. Snapping is also
            // ignored here.
            System.Random random = new System.Random(vibrato);
            int shakes = Mathf.Max(1, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[shakes + 1];
            float angle = (float)random.NextDouble() * 360f;
            for (int i = 0; i < shakes; i++)
            {
                float power = fadeOut ? strength * (1f - (float)i / shakes) : strength;
                angle += 180f + ((float)random.NextDouble() * 2f - 1f) * randomness;
                offsets[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * power;
            }
            return Float(target, () => { start = target.localPosition; return 0f; }, f =>
            {
                float k = f * shakes;
                int i = Mathf.Min((int)k, shakes);
                Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
                target.localPosition = start + Vector3.LerpUnclamped(from, offsets[i], k - i);
            }, 1f, duration).SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(Snap(x, snapping), target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(y, snapping)), endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
