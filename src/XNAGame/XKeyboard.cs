/*
 * Keeps the previous and current keyboard snapshots, so Update must run once per frame to tell
 * frames apart. keydown reports a key that is held now, while keyup reports a key that was
 * released since the last Update.
 */
using Microsoft.Xna.Framework.Input;

namespace XNAGame
{
    public class XKeyboard
    {
        private KeyboardState currentkstate;
        private KeyboardState oldkstate;

        public XKeyboard()
        {
            currentkstate = Keyboard.GetState();
            oldkstate = currentkstate;
        }

        public void Update()
        {
            oldkstate = currentkstate;
            currentkstate = Keyboard.GetState();
        }

        public bool keydown(Keys k)
        {
            return currentkstate.IsKeyDown(k);
        }

        public bool keyup(Keys k)
        {
            // True only on the update where the key changes from down to up; for example, a key
            // held for three frames and then released is reported once.
            return (oldkstate.IsKeyDown(k) && currentkstate.IsKeyUp(k));
        }

    }
}
