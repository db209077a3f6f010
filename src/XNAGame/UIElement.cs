/*
 * Base for on-screen controls: it pairs a GraphicsObject with three optional callbacks for left
 * click, mouse over and mouse leave. Containers such as UIPage and UIPopup do the hit testing and
 * then call the E_ methods, which invoke a callback only if one is set. The element's own active
 * flag is separate from its graphics object's and is what containers check.
 */
using Microsoft.Xna.Framework;

namespace XNAGame
{
    public class UIElement
    {
        protected GraphicsObject gobj;
        private UIEvents events;
        private bool isActive = true;

        public UIElement()
        {
            events = new UIEvents();
            clear_events();
        }

        public void clear_events()
        {
            events.E_LClick = null;
            events.E_MouseLeave = null;
            events.E_MouseOver = null;
        }

        public void SetOnLClickEvent(UIE_OnLClick e_lc)
        {
            this.events.E_LClick = e_lc;
        }

        public void SetOnMouseOverEvent(UIE_OnMouseOver e_mo)
        {
            this.events.E_MouseOver = e_mo;
        }

        public void SetOnMouseLeaveEvent(UIE_OnMouseLeave e_ml)
        {
            this.events.E_MouseLeave = e_ml;
        }

        /// <summary>
        /// An unset callback makes the call a no-op, so containers can fire events without checking
        /// which ones are set.
        /// </summary>
        public void E_LClick()
        {
            if (events.E_LClick != null)
            {
                events.E_LClick();
            }
        }

        public void E_MouseOver()
        {
            if (events.E_MouseOver != null)
            {
                events.E_MouseOver();
            }
        }

        public void E_MouseLeave()
        {
            if (events.E_MouseLeave != null)
            {
                events.E_MouseLeave();
            }
        }

        /// <summary>
        /// The element's own flag is always updated; the graphics object is shown or hidden only if
        /// one is attached.
        /// </summary>
        public void SetActive(bool _isActive)
        {
            isActive = _isActive;
            if (gobj != null)
            {
                gobj.SetActive(_isActive);
                GetGraphicsObject().SetActive(_isActive);
            }
        }

        public bool GetActive()
        {
            return this.isActive;
        }

        /// <summary>
        /// Virtual so UITextbox can also link its font; this version draws the element at layer
        /// 0.8.
        /// </summary>
        public virtual void SetGraphicsObject(ref GraphicsObject g)
        {
            gobj = g;
            gobj.SetLayer(0.8f);
        }
        public GraphicsObject GetGraphicsObject()
        {
            return this.gobj;
        }

        /// <summary>
        /// GetPosition and SetPosition throw if no graphics object is attached yet.
        /// </summary>
        public Vector2 GetPosition()
        {
            return gobj.GetPosition();
        }

        public void SetPosition(Vector2 v)
        {
            gobj.SetPosition(v);
        }
    }
}
