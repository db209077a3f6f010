/*
 * Groups a background image, an optional textbox and buttons issued IDs from 0 into one popup.
 * SetActive shows or hides every part together. Update hit-tests only the buttons, so the
 * background and textbox never receive events here. Unlike UIPage, it sends no mouse-leave events.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNAGame
{
    public class UIPopup
    {
        private UImage popupBackground;
        private UITextbox tbox;
        
        private Dictionary<int, UIButton> buttons = new Dictionary<int, UIButton>();
        private int S_ID = -1;

        /// <summary>
        /// Starts active, so a new popup updates as soon as its manager forwards updates to it.
        /// </summary>
        private bool isActive = true;

        /// <summary>
        /// Set to the last button under the cursor and never reset to -1 here.
        /// </summary>
        private int active_popup_button = -1;
        public bool IsActive { get { return isActive; } }

        public void SetPopupBackground(ref UImage u) { popupBackground = u; }
        public UImage GetPopupBackground() { return popupBackground; }

        public void SetUITextBox(ref UITextbox t) { tbox = t; }
        public UITextbox GetUITextBox() { return tbox; }

        public int AddButton(ref UIButton b)
        {
            buttons.Add(++S_ID, b);
            return S_ID;
        }

        public UIButton GetButton(int id)
        {
            if (buttons.ContainsKey(id))
                return buttons[id];
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hides the button before dropping it, so it does not stay drawn after removal.
        /// </summary>
        public bool RemoveButton(int id)
        {
            if (buttons.ContainsKey(id))
            {
                buttons[id].SetActive(false);
                buttons.Remove(id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every active button under the cursor gets E_MouseOver on each update, and E_LClick when
        /// the left button is released there.
        /// </summary>
        public void Update(XKeyboard xk, XMouse xm)
        {
            if (!isActive) { return; }
            foreach (var b in buttons)
            {
                if (b.Value.GetActive())
                {
                    
                    Point p = Collision.MouseStateToPoint(xm.GetMouseState());
                    Rectangle r = Collision.GraphicsObjectToRectangle(b.Value.GetGraphicsObject());
                    if (Collision.RectanglePointCollision(r, p))
                    {
                        active_popup_button = b.Key;
                        b.Value.E_MouseOver();
                        if(xm.LeftButtonReleased())
                        {
                            b.Value.E_LClick();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the background's graphics object gets the group name, and this throws if no
        /// background has been set.
        /// </summary>
        public void SetGroupName(string gname)
        {
            popupBackground.GetGraphicsObject().SetGroupName(gname);
        }

        /// <summary>
        /// The background and textbox are optional and skipped when null; the buttons dictionary is
        /// created with the object.
        /// </summary>
        public void SetActive(bool _active)
        {
            if (popupBackground != null)
            {
                popupBackground.SetActive(_active);
            }
            if (tbox != null)
            {
                tbox.SetActive(_active);
            }
            if (buttons != null)
            {
                if (buttons.Count > 0)
                {
                    foreach (var b in buttons.Values)
                    {
                        b.SetActive(_active);
                    }
                }
            }
            isActive = _active;
        }

    }
}
