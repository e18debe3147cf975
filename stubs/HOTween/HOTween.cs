// Small replacement for the HOTween tweening library (Holoville.HOTween), written from its callers
// in src/: each frame it moves the named field or property (Vector3, Quaternion, Color) of a target
// from its value at the start towards the end value, with an ease. A new tween of the same target and
// property replaces the old one. It runs from a script of its own on a kept object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum LoopType { Yoyo }

    public enum EaseType { EaseInQuad, EaseOutQuad, EaseInOutQuad }

    public enum UpdateType { Update, TimeScaleIndependentUpdate }

    public class TweenParms
    {
        internal string property;
        internal object endValue;
        internal int loops = 1;
        internal EaseType ease = EaseType.EaseOutQuad;
        internal bool timeScaleIndependent;

        public TweenParms Prop(string property, object endValue)
        {
            this.property = property;
            this.endValue = endValue;
            return this;
        }

        /// <summary>-1 loops for ever; the stand-in knows only Yoyo, which goes back and forth.</summary>
        public TweenParms Loops(int loops, LoopType loopType)
        {
            // The loop type is ignored, so every loop count goes back and forth. HOTween itself
            // also offers Restart and Incremental loops and follows the type it is given.
            this.loops = loops;
            return this;
        }

        public TweenParms Ease(EaseType ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>TimeScaleIndependentUpdate keeps moving while Time.timeScale is 0.</summary>
        public TweenParms UpdateType(UpdateType updateType)
        {
            timeScaleIndependent = updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
            return this;
        }
    }

    public static class HOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        public static void To(object target, float duration, string property, object endValue)
        {
            To(target, duration, new TweenParms().Prop(property, endValue));
        }

        /// <summary>
        /// This returns nothing, while HOTween's To returns the Tweener it made.
        /// </summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            if (!runner)
            {
                tweens.Clear();
                runner = new GameObject("HOTween");
                runner.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            MemberInfo member = target.GetType().GetMember(parms.property, BindingFlags.Instance | BindingFlags.Public)[0];
            tweens.RemoveAll(t => t.target == target && t.member == member);
            tweens.Add(new Tween
            {
                target = target, member = member, from = Get(target, member), to = parms.endValue,
                duration = duration, loops = parms.loops, ease = parms.ease, timeScaleIndependent = parms.timeScaleIndependent
            });
        }

        static object Get(object target, MemberInfo m) { return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target); }

        static void Set(object target, MemberInfo m, object value)
        {
            if (m is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)m).SetValue(target, value);
        }

        class Tween
        {
            internal object target, from, to;
            internal MemberInfo member;
            internal float duration, elapsed;
            internal int loops;
            internal EaseType ease;
            internal bool timeScaleIndependent;

            /// <summary>False once the tween has ended.</summary>
            internal bool Step()
            {
                if (target is UnityEngine.Object o && !o) return false;
                elapsed += timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime;
                int loop = (int)(elapsed / duration);
                bool done = loops >= 0 && loop >= loops;
                float t = (elapsed - loop * duration) / duration;
                if (loop % 2 == 1) t = 1f - t;
                Set(target, member, done ? (loops % 2 == 0 ? from : to) : Lerp(from, to, Ease(t)));
                return !done;
            }

            float Ease(float t)
            {
                switch (ease)
                {
                    case EaseType.EaseInQuad: return t * t;
                    case EaseType.EaseOutQuad: return t * (2f - t);
                    default: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                }
            }

            static object Lerp(object a, object b, float t)
            {
                if (a is Quaternion qa)
                    return Quaternion.Euler((Vector3)Lerp(qa.eulerAngles, ((Quaternion)b).eulerAngles, t));
                if (a is Color ca)
                {
                    Color cb = (Color)b;
                    return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
                }
                Vector3 va = (Vector3)a;
                return va + ((Vector3)b - va) * t;
            }
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in tweens.ToList())
                    if (!t.Step()) tweens.Remove(t);
            }
        }
    }
}
