/*
 * Exposes a size setter on a UI element; it forwards to the graphics object and throws
 * NullReferenceException until SetGraphicsObject has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace XNAGame
{
    public class UIButton : UIElement
    {
        public void SetSize(Vector2 s) { gobj.SetSize(s); }
    }
}
