/*
 * Detects double clicks on this object and reports them through the DoubleClicked delegate. Clicks
 * arrive from Unity's event system through OnPointerClick or from direct calls to
 * HandleDoubleClickTap, and both share lastClickTime. Enable or arm calls start detection, disable
 * or disarm calls stop it, and each of these clears any waiting first click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PointGame
{
    internal sealed class Point3DCardClick : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Starts false, so clicks are ignored until detection is enabled.
        /// </summary>
        private bool isEnabled;

        internal void EnableDoubleClick()
        {
            this.isEnabled = true;
            this.lastClickTime = -1f;
        }

        private float doubleClickInterval = 0.2f;
        /// <summary>
        /// -1 means no first click is waiting; Time.time is never negative, so no real click time
        /// can equal it.
        /// </summary>
        private float lastClickTime = -1f;
        internal Action DoubleClicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isEnabled)
            {
                // A click at 1.0 s is stored; one at 1.15 s is within 0.2 s and fires, but one at
                // 1.3 s becomes the new first click.
                if (this.lastClickTime == -1f)
                {
                    this.lastClickTime = Time.time;
                }
                else if (Time.time - this.lastClickTime <= this.doubleClickInterval)
                {
                    RaiseDoubleClicked();
                    // Clearing here makes a third quick click start a new pair instead of firing
                    // again.
                    this.lastClickTime = -1f;
                }
                else
                {
                    this.lastClickTime = Time.time;
                }
            }
        }

        internal void DisableDoubleClick()
        {
            this.isEnabled = false;
            this.lastClickTime = -1f;
        }

        internal void ArmDoubleClick()
        {
            this.isEnabled = true;
            this.lastClickTime = -1f;
        }

        public void HandleDoubleClickTap(PointerEventData eventData)
        {
            if (isEnabled)
            {
                if (this.lastClickTime == -1f)
                {
                    this.lastClickTime = Time.time;
                }
                else if (Time.time - this.lastClickTime <= this.doubleClickInterval)
                {
                    RaiseDoubleClicked();
                    this.lastClickTime = -1f;
                }
                else
                {
                    this.lastClickTime = Time.time;
                }
            }
        }

        internal void DisarmDoubleClick()
        {
            this.isEnabled = false;
            this.lastClickTime = -1f;
        }

        private void RaiseDoubleClicked()
        {
            if (this.DoubleClicked != null)
            {
                this.DoubleClicked();
            }
        }
    }
}
