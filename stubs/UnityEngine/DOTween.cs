// Stand-in for the DOTween plug-in: position tweens on the stand-in's transforms, advanced by
// EngineLoop.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        private static readonly List<Tweener> s_Running = new List<Tweener>();
        private readonly Transform m_Target;
        private readonly Vector3 m_From;
        private readonly Vector3 m_To;
        private readonly float m_Duration;
        private float m_Elapsed;
        private Action m_OnComplete;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            m_Target = target;
            m_From = target.position;
            m_To = to;
            m_Duration = duration;
            s_Running.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>
        /// Stops the tween; with complete it jumps to the end and runs OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (s_Running.Remove(this) && complete)
            {
                Complete();
            }
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Tweener _tween in s_Running.ToArray())
            {
                _tween.m_Elapsed += deltaTime;
                if (_tween.m_Elapsed >= _tween.m_Duration)
                {
                    s_Running.Remove(_tween);
                    _tween.Complete();
                }
                else
                {
                    // Progress here is linear in elapsed time, while DOTween's default ease is
                    // OutQuad.
                    _tween.m_Target.position = Vector3.Lerp(_tween.m_From, _tween.m_To, _tween.m_Elapsed / _tween.m_Duration);
                }
            }
        }

        private void Complete()
        {
            m_Target.position = m_To;
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub, while DOTween rounds the values to integers when it is
        /// true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, endValue, duration);
        }
    }
}
