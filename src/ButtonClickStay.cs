/*
 * OnPointerDown calls clickAction once and arms the repeat. While the button is pressed, Update
 * adds up Time.deltaTime and clicks each time the hold passes the next threshold. That threshold
 * starts at REPEAT_DELAY and moves on by REPEAT_INTERVAL after each click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    /// <summary>
    /// A hold-to-repeat button: pressing clicks once, holding past a short delay clicks again at a
    /// short interval, releasing stops.
    /// </summary>
    public class ButtonClickStay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private const float REPEAT_DELAY = 0.5f;
        private const float REPEAT_INTERVAL = 0.1f;

        public Action clickAction;

        private bool m_IsPressed;
        private float m_HoldTime;
        private float m_NextClickTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            m_IsPressed = true;
            m_HoldTime = 0f;
            m_NextClickTime = REPEAT_DELAY;
            Click();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_IsPressed = false;
        }

        private void Update()
        {
            if (!m_IsPressed)
            {
                return;
            }
            m_HoldTime += Time.deltaTime;
            // The loop catches up when one frame crosses several thresholds: a hold going from
            // 0.45 to 0.65 s clicks at 0.5 and 0.6 s. The m_IsPressed test stops the loop if a
            // click ends the press.
            while (m_IsPressed && m_HoldTime >= m_NextClickTime)
            {
                m_NextClickTime += REPEAT_INTERVAL;
                Click();
            }
        }

        private void Click()
        {
            if (clickAction != null)
            {
                clickAction();
            }
        }
    }
}
