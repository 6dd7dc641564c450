/*
 * A UI component that raises OnClickEvent when the mouse is released after a press on it.
 */
using System;

using Calnevan.Events;

namespace Calnevan.Ui
{

    public class Button : UIComponent
    {
        public EventDispatcher.EventHandler OnClickEvent;

        private bool m_IsPressed = false;

        public virtual void OnMouseDown()
        {
            m_IsPressed = true;
        }

        public virtual void OnMouseUp()
        {
            // A release with no press on this object first raises nothing. The flag is cleared
            // before dispatching, so one press gives at most one click.
            if (m_IsPressed)
            {
                m_IsPressed = false;
                DispatchEvent(OnClickEvent, EventArgs.Empty);
            }
        }
    }
}
