/*
 * Holds UI elements under IDs issued from 1 and runs mouse hit tests for them. Update checks exact
 * runtime types, so only plain UITextbox and UIButton elements get events; subclasses such as
 * UImage are skipped. A single field remembers the hovered element so that mouse-leave events can
 * be sent. SetActive passes the flag on to every element.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNAGame
{
    // Essentially UIMenu/UIPopup, but with no actual access in terms of UI stuff.
    public class UIPage
    {
        /// <summary>
        /// Starts at 0 and is incremented before each insert, so the first element gets ID 1 and
        /// IDs are never reused.
        /// </summary>
        private int pe_id;
        private bool isactive = false;
        private Dictionary<int, UIElement> pageElements;
        
        public UIPage()
        {
            pageElements = new Dictionary<int, UIElement>();
        }

        public UIElement GetUIElement(int id)
        {
            if (pageElements.ContainsKey(id))
            {
                return pageElements[id];
            }
            return null;
        }

        public int AddUIElement(ref UIElement uie)
        {
            pageElements.Add(++pe_id, uie);
            return pe_id;
        }

        public bool RemoveUIElement(int id)
        {
            if (pageElements.ContainsKey(id))
            {
                pageElements.Remove(id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also forgets the hovered element, so no leave event is later sent to an element that was
        /// removed; the ID counter is not reset.
        /// </summary>
        public void clear()
        {
            pageElements.Clear();
            mouseover_last = -1;
        }

        public bool IsActive()
        {
            return isactive;
        }
        public void SetActive(bool b)
        {
            foreach (var p in pageElements)
            {
                p.Value.SetActive(b);
            }
             isactive = b;
        }

        private int mouseover_last = -1;
        /// <summary>
        /// Does not check the page's own active flag. E_MouseOver fires on every update while the
        /// cursor is inside an element, not just once. If two elements overlap under the cursor,
        /// the one enumerated first is hovered and then sent a leave event when the second takes
        /// over. An element made inactive while hovered is skipped, and it gets its leave event
        /// only when another element becomes hovered.
        /// </summary>
        public void Update(XKeyboard xk, XMouse xm)
        {
            foreach (var b in pageElements)
            {
                if (b.Value.GetActive())
                {
                    // UITextbox and UIButton can be click interactable during page operation
                    if (b.Value.GetType() == typeof(UITextbox))
                    {
                        UITextbox c = (UITextbox)b.Value;
                        // The textbox hit area comes from its measured text, not from the size of
                        // its graphics object.
                        var r = c.BuildCollisionRectangle();
                        Point p = Collision.MouseStateToPoint(xm.GetMouseState());
                        if (Collision.RectanglePointCollision(r, p))
                        {
                            // Tracks a single hovered element so each leave event fires once, when
                            // the cursor moves away, even straight onto an element met earlier.
                            if (mouseover_last != b.Key && pageElements.ContainsKey(mouseover_last))
                                pageElements[mouseover_last].E_MouseLeave();
                            mouseover_last = b.Key;
                            b.Value.E_MouseOver();
                            // A click fires when the left button is released while the cursor is
                            // still inside the element.
                            if (xm.LeftButtonReleased())
                            {
                                b.Value.E_LClick();
                            }
                        }
                        // If last mouse over element is this and cursor has exited this bound, then activate leave event once
                        else if(mouseover_last == b.Key)
                        {
                            b.Value.E_MouseLeave();
                            mouseover_last = -1;
                        }
                    }
                    else if (b.Value.GetType() == typeof(UIButton))
                    {
                        // Buttons are hit-tested against the bounds of their graphics object.
                        if (Collision.GraphicsObjectMousePointCollision(b.Value.GetGraphicsObject(), xm.GetMouseState()))
                        {
                            if (mouseover_last != b.Key && pageElements.ContainsKey(mouseover_last))
                                pageElements[mouseover_last].E_MouseLeave();
                            mouseover_last = b.Key;
                            b.Value.E_MouseOver();
                            if (xm.LeftButtonReleased())
                            {
                                b.Value.E_LClick();
                            }
                        }
                        else if (mouseover_last == b.Key)
                        {
                            b.Value.E_MouseLeave();
                            mouseover_last = -1;
                        }
                    }
                }
            }
        }
    }
}
