/*
 * Keeps the mouse state from the latest Update and the one before it, so callers can tell a held
 * button from one just let go. Update should run once per frame before any query. A release then
 * reads true for exactly one frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XNAGame
{
    public class XMouse
    {
        MouseState oldmstate, currentmsate;

        /// <summary>
        /// Both states start from the same snapshot, so no release can be reported before the first
        /// Update.
        /// </summary>
        public XMouse()
        {
            currentmsate = Mouse.GetState();
            oldmstate = currentmsate;
        }
        public MouseState GetMouseState() { return currentmsate; }
        public MouseState GetOldMouseState() { return oldmstate; }
        public void Update()
        {
            oldmstate = currentmsate;
            currentmsate = Mouse.GetState();
        }

        public bool LeftButtonDown() { return currentmsate.LeftButton == ButtonState.Pressed; }
        public bool RightButtonDown() { return currentmsate.RightButton == ButtonState.Pressed; }
        public bool MiddleButtonDown() { return currentmsate.MiddleButton == ButtonState.Pressed; }
        /// <summary>
        /// True only when the button was pressed at the previous Update and is released now. A
        /// press and release that both fall between two Updates is never seen.
        /// </summary>
        public bool LeftButtonReleased() { return oldmstate.LeftButton == ButtonState.Pressed && currentmsate.LeftButton == ButtonState.Released; }
        public bool RightButtonReleased() { return oldmstate.RightButton == ButtonState.Pressed && currentmsate.RightButton == ButtonState.Released; }
        public bool MiddleButtonReleased() { return oldmstate.MiddleButton == ButtonState.Pressed && currentmsate.MiddleButton == ButtonState.Released; }
    }
}
