/*
 * Keeps popups under IDs issued from 0 and lets at most one be active: SetActivePopup disables all
 * of them first. Update forwards input only to the active popup, and only while the running flag
 * is set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGame
{
    public class UIPopupManager
    {
        // Manages popups
        private Dictionary<int, UIPopup> popups = new Dictionary<int, UIPopup>();
        private int S_ID = -1;
        /// <summary>
        /// -1 means no popup is active; GetActivePopup returns null in that case.
        /// </summary>
        private int active_popup = -1;
        private bool running = true;

        /// <summary>
        /// Only pauses or resumes updates; it does not show or hide any popup.
        /// </summary>
        public void SetActive(bool _b)
        {
            running = _b;
        }

        public int AddPopup(ref UIPopup p)
        {
            popups.Add(++S_ID, p);
            return S_ID;
        }

        /// <summary>
        /// Hides the popup before unregistering it, and clears the active ID if it was the active
        /// one.
        /// </summary>
        public bool RemovePopup(int id)
        {
            if (!popups.ContainsKey(id))
            {
                return false;
            }
            popups[id].SetActive(false);
            popups.Remove(id);
            if (active_popup == id) { active_popup = -1; }
            return true;
        }

        /// <summary>
        /// Every popup is disabled before the lookup, so an unknown ID leaves no popup active and
        /// returns false.
        /// </summary>
        public bool SetActivePopup(int id)
        {
            DisableAll();
            if (popups.ContainsKey(id))
            {
                popups[id].SetActive(true);
                active_popup = id;
                return true;
            }
            else return false;
        }

        public UIPopup GetPopup(int id)
        {
            if (popups.ContainsKey(id))
                return popups[id];
            else return null;
        }

        public UIPopup GetActivePopup()
        {
            if (active_popup == -1)
            {
                return null;
            }
            else return popups[active_popup];
        }

        public int GetActivePopupID()
        {
            return active_popup;
        }

        public void DisableAll()
        {
            foreach (UIPopup p in popups.Values)
            {
                p.SetActive(false);
            }
            active_popup = -1;
        }

        public void Update(XKeyboard xk, XMouse xm)
        {
            if (!running) { return; }
            if (active_popup != -1)
            {
                popups[active_popup].Update(xk, xm);
            }
        }

    }
}
