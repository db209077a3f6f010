/*
 * Keeps menus under IDs issued from 0 and lets at most one be active; only the active menu is
 * updated. SetActiveMenu deactivates every menu before activating the chosen one and records the
 * previously active ID. The value -1 means no menu, both for the active menu and for the last
 * active one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGame
{
    public class UIMenuManager
    {
        private int active_menu = -1;
        private Dictionary<int, UIMenu> menus = new Dictionary<int, UIMenu>();
        private int S_MENU_ID = -1;

        private int last_active_menu = -1;
        public int _last_active_menu { get { return last_active_menu; } }
        public UIMenuManager()
        {
        }

        /// <summary>
        /// Drops every menu without deactivating them and leaves the ID counter and the last active
        /// menu unchanged, so new menus get fresh IDs.
        /// </summary>
        public void Clear()
        {
            menus.Clear();
            active_menu = -1;
        }

        public void DeactivateAllMenus()
        {
            foreach (var p in menus)
            {
                p.Value.SetActive(false);
            }
            active_menu = -1;
        }

        public int GetActiveMenu()
        {
            return active_menu;
        }

        /// <summary>
        /// Clears the active ID only when it matches, so deactivating some other menu leaves the
        /// active one in place.
        /// </summary>
        public void DeactivateMenu(int id)
        {
            if (menus.ContainsKey(id))
            {
                menus[id].SetActive(false);
            }

            if (active_menu == id)
            {
                active_menu = -1;
            }
        }

        /// <summary>
        /// An unknown ID changes nothing. Otherwise the previous active ID is recorded, even if it
        /// is the same menu or -1; for example, with menu 2 active, SetActiveMenu(3) sets the last
        /// active menu to 2 and the active menu to 3.
        /// </summary>
        public void SetActiveMenu(int id)
        {
            if (!menus.ContainsKey(id)) { return; }

            last_active_menu = active_menu;
            DeactivateAllMenus();
            if (menus.ContainsKey(id))
            {
                menus[id].SetActive(true);
                active_menu = id;
            }
        }

        /// <summary>
        /// Registers the menu without activating it.
        /// </summary>
        public int AddMenu(ref UIMenu uim)
        {
            menus.Add(++S_MENU_ID, uim);
            return S_MENU_ID;
        }

        public UIMenu GetMenu(int id)
        {
            if (menus.ContainsKey(id))
            {
                return menus[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unregisters the menu without deactivating it, so its elements keep their current shown
        /// or hidden state.
        /// </summary>
        public void RemoveMenu(int id)
        {
            if (menus.ContainsKey(id))
            {
                menus.Remove(id);
                if (active_menu == id)
                {
                    active_menu = -1;
                }
            }
        }

        public void Update(XKeyboard xk, XMouse xm)
        {
            if (active_menu != -1)
                menus[active_menu].Update(xk, xm);
        }
    }
}
