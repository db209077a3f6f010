/*
 * Runs a list menu driven by keyboard and mouse. Elements are stored under ids handed out in
 * increasing order through S_MENU_ID, and keyboard navigation steps through those ids, so Up and
 * Down visit items in the order they were added. Only UITextbox items can be highlighted.
 * Highlighting sends E_MouseOver to the new item and E_MouseLeave to the old one, and moves a
 * shared selection marker beside it. Update acts only while the menu is active, and a handled Up,
 * Down or Enter ends the call before the mouse is checked.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGame
{
    public class UIMenu
    {
        Dictionary<int, UIElement> menuItems = new Dictionary<int, UIElement>();
        bool isActive = false;
        UIElement active_menu_selection = new UIElement();
        /// <summary>
        /// Last id issued, with -1 meaning none; the pre-increment in the add methods makes the
        /// first id 0.
        /// </summary>
        int S_MENU_ID = -1;
        /// <summary>
        /// Key of the item the mouse last hovered, kept so its highlight can be dropped when the
        /// pointer leaves.
        /// </summary>
        int last_mouse_over = -1;
        public int active_menu_item = -1;
        /// <summary>
        /// Set to 1 after keyboard input and 2 after mouse hover; it stays -1 until either happens.
        /// </summary>
        public int last_input_method = -1;
        /// <summary>
        /// Must be set before AddMenuItem, which loads this font for each new item.
        /// </summary>
        string menuFontName = "";

        public int p_last_mouse_over
        {
            get
            {
                return last_mouse_over;
            }
            set
            {
                last_mouse_over = value;
            }
        }

        public bool IsActive()
        {
            return isActive;
        }
        /// <summary>
        /// Switches every element and the marker together, then re-sends the hover event to the
        /// current item so its highlight shows again.
        /// </summary>
        public void SetActive(bool _active)
        {

            foreach (KeyValuePair<int, UIElement> pair in menuItems)
            {
                pair.Value.SetActive(_active);
            }

            if (menuItems.ContainsKey(active_menu_item))
                menuItems[active_menu_item].E_MouseOver();

            active_menu_selection.SetActive(_active);

            isActive = _active;
        }

        /// <summary>
        /// Elements of any type take ids from the same sequence as menu items, but only text items
        /// can become the highlighted one.
        /// </summary>
        public int AddElement<T>(ref T uie) where T : UIElement
        {
            menuItems.Add(++S_MENU_ID, uie);

            return S_MENU_ID;
        }

        /// <summary>
        /// Builds a white text item that ignores world scroll, places it at a fixed screen position
        /// and returns its id.
        /// </summary>
        public int AddMenuItem(ref GraphicsManager gman, String itemText, Vector2 pos)
        {
            UITextbox menuItem = new UITextbox();
            XFont mi_font = new XFont();
            int gid = gman.AddGraphicsObject();
            gman.GetGraphicsObject(gid).LoadAsText(menuFontName, "", Color.White);
            var temp = gman.GetGraphicsObject(gid);
            menuItem.SetGraphicsObject(ref temp);
            menuItem.SetFont(ref mi_font);
            menuItem.SetText(itemText);
            menuItem.GetGraphicsObject().SetScrollWithWorld(false);
            menuItem.SetPosition(pos);

            menuItems.Add(++S_MENU_ID, menuItem);

            return S_MENU_ID;
        }

        /// <summary>
        /// Removed ids are not reused, because S_MENU_ID is left unchanged.
        /// </summary>
        public void RemoveMenuItem(int id)
        {
            if (menuItems.ContainsKey(id))
                menuItems.Remove(id);
        }

        public UIElement GetMenuItem(int id)
        {
            if (menuItems.ContainsKey(id))
                return menuItems[id];

            return null;
        }

        public void Clear()
        {
            active_menu_selection.SetActive(false);
            menuItems.Clear();
            // Ids start again from 0, so Up and Down find the items added after this.
            S_MENU_ID = -1;
            active_menu_item = -1;
            last_mouse_over = -1;
        }

        public void SetMenuFontName(String fname)
        {
            menuFontName = fname;
        }

        public String GetMenuFontName()
        {
            return menuFontName;
        }

        public void SetActiveMenuItem(int next) { SetActiveMenuItem(next, active_menu_item); }

        /// <summary>
        /// Does nothing unless next is a UITextbox that is present, so the current highlight stays.
        /// Otherwise it unhighlights current, highlights next and moves the marker 60 pixels to its
        /// left; an item at (200, 100) puts the marker at (140, 100).
        /// </summary>
        public void SetActiveMenuItem(int next, int current)
        {

            if (menuItems.ContainsKey(next) && menuItems[next].GetType() == typeof(UITextbox))
            {
                if (menuItems.ContainsKey(current))
                    menuItems[current].E_MouseLeave();
                if (menuItems.ContainsKey(next))
                {
                    active_menu_item = next;
                    current = next;
                    menuItems[next].E_MouseOver();
                    active_menu_selection.SetPosition(new Vector2(menuItems[next].GetPosition().X - 60, menuItems[next].GetPosition().Y));
                }
            }
        }

        public void SetMenuSelectionGraphicsObject(GraphicsObject uie)
        {
            active_menu_selection.SetGraphicsObject(ref uie);
        }

        public void SetGroupName(String gname)
        {
            foreach (KeyValuePair<int, UIElement> pair in menuItems)
            {
                pair.Value.GetGraphicsObject().SetGroupName(gname);
            }
            active_menu_selection.GetGraphicsObject().SetGroupName(gname);
        }

        public void Update(XKeyboard xk, XMouse xm)
        {
            if (!isActive) return;

            if (xk.keyup(Keys.Up))
            {
                if (active_menu_item > 0)
                {
                    last_mouse_over = active_menu_item + 1;
                    // Arguments evaluate left to right, so with item 3 highlighted the field drops
                    // to 2 first, and 3 is passed as the item to unhighlight.
                    SetActiveMenuItem(--active_menu_item, active_menu_item + 1);
                }
                last_input_method = 1;
                return;
            }

            if (xk.keyup(Keys.Down))
            {
                if (active_menu_item < S_MENU_ID)
                {
                    // A removed next id stops Down, as a gap is not skipped.
                    if (menuItems.ContainsKey(active_menu_item + 1) && menuItems[active_menu_item + 1].GetType() != typeof(UImage))
                    {
                        last_mouse_over = active_menu_item - 1;
                        SetActiveMenuItem(++active_menu_item, active_menu_item - 1);
                    }
                }
                last_input_method = 1;
                return;
            }

            //keyboard selection
            if (xk.keyup(Keys.Enter) && menuItems.ContainsKey(active_menu_item))
            {
                last_input_method = 1;
                menuItems[active_menu_item].E_LClick();
                return;
            }
            else
                foreach (KeyValuePair<int, UIElement> pair in menuItems)
                {
                    if (pair.Value.GetActive())
                    {
                        // Only text items can be selected, so images and other elements are
                        // skipped.
                        if (pair.Value.GetType() != typeof(UITextbox)) continue;

                        //check for colision

                        MouseState ms = xm.GetMouseState();
                        Rectangle pairRect = ((UITextbox)(pair.Value)).BuildCollisionRectangle();
                        Point pointm = Collision.MouseStateToPoint(ms);

                        //collision between a point and a rectangle 

                        if (Collision.RectanglePointCollision(pairRect, pointm))
                        {
                            // Hovering highlights the item even without a click; releasing the
                            // left button over it then clicks it.
                            SetActiveMenuItem(pair.Key);
                            last_input_method = 2;
                            last_mouse_over = pair.Key; 
                            if (xm.LeftButtonReleased())
                            {
                                //mouse selection
                                pair.Value.E_LClick();
                            }
                        }
                        else
                        {
                            // A pointer outside this item unhighlights it only when it was the
                            // item the mouse last hovered and the last input came from the mouse,
                            // so a keyboard highlight stays while the pointer is elsewhere.
                            if (last_mouse_over == pair.Key && last_input_method == 2)
                            {
                                pair.Value.E_MouseLeave();
                                last_mouse_over = -1;
                                last_input_method = 2;
                            }
                        }
                    }
                }
        }
    }
}
