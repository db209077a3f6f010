/*
 * Stores UI pages in a dictionary under ids it hands out and tracks which one is active, so only
 * that page gets keyboard and mouse input on each Update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace XNAGame
{
    public class UIManager
    {
        private Dictionary<int, UIPage> uipages = new Dictionary<int, UIPage>();
        /// <summary>
        /// Must be -1 or an id still in uipages; any other value makes Update throw
        /// KeyNotFoundException.
        /// </summary>
        public int active_page = -1;
        private int p_id = 0;

        /// <summary>
        /// Ids start at 1 and go up by one per add, so they never collide with the -1 marker.
        /// </summary>
        public int AddPage(ref UIPage uip) { uipages.Add(++p_id, uip); return p_id; }
        /// <summary>
        /// Removing the active page clears active_page but does not call SetActive(false) on the
        /// removed page.
        /// </summary>
        public bool RemovePage(int id) { if (uipages.ContainsKey(id)) {uipages.Remove(id); if (active_page == id) { active_page = -1; } return true;} return false; }
        public UIPage GetPage(int id) { if (uipages.ContainsKey(id)) { return uipages[id]; } return null; }
        public void DeactivateAllPages() { foreach (KeyValuePair<int, UIPage> uip in uipages) { uip.Value.SetActive(false); } }
        public void clear() { DeactivateAllPages(); uipages.Clear(); active_page = -1; }
        public void SetActivePage(int pageID) 
        {
            // Unknown ids are ignored, and the current page stays active.
            if (!uipages.ContainsKey(pageID)) { return; }
            DeactivateAllPages();
            uipages[pageID].SetActive(true);
            active_page = pageID;
        }
        /// <summary>
        /// Only the active page takes input; removing it leaves no page active.
        /// </summary>
        public void Update(XKeyboard xk, XMouse xm)
        {
            if (active_page != -1) { uipages[active_page].Update(xk, xm); }
        }



    }
}
