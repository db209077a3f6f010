/*
 * A text label element: it keeps its text locally and sends it to the shared graphics object
 * through an XFont. BuildCollisionRectangle derives a hit box from the measured text, which UIPage
 * uses for mouse events.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGame
{
    public class UITextbox : UIElement
    {
        private string tbText = string.Empty;
        private XFont font = new XFont();

        public UITextbox()
        {
            // gobj is still null here, so the font is linked to a real graphics object once
            // SetGraphicsObject or SetFont runs.
            font.SetGraphicsObject(ref gobj);
        }

        public void SetSize(Vector2 s) { font.GetGraphicsObject().SetSize(s); }
        /// <summary>
        /// The text is sent to the graphics object first, so if none is linked the call throws
        /// before the local text changes.
        /// </summary>
        public void SetText(string text) { font.GetGraphicsObject().SetTextToUse(text); tbText = text; }
        public string GetText() { return tbText; }
        public void SetFont(ref XFont xf) { font = xf; font.SetGraphicsObject(ref gobj); }
        public XFont GetFont() { return font; }

        /// <summary>
        /// The element and its font share the same graphics object, drawn at layer 1 instead of the
        /// base 0.8.
        /// </summary>
        public override void SetGraphicsObject(ref GraphicsObject g)
        {
            gobj = g;
            font.SetGraphicsObject(ref g);
            gobj.SetLayer(1f);
        }

        /// <summary>
        /// Places the top-left corner 8 pixels above the position and sizes the box from the
        /// measured text times the scale factor; for example, text measuring 100 by 20 at scale 0.5
        /// at position (200, 300) gives a box at (200, 292) that is 50 by 10.
        /// </summary>
        public Rectangle BuildCollisionRectangle()
        {
            Rectangle r = new Rectangle();
            Vector2 vec = GetPosition();
            r.X = (int)vec.X;
            r.Y = (int)vec.Y - 8;
            SpriteFont sf = GetGraphicsObject().GetSpriteFont();
            r.Width = (int)(sf.MeasureString(tbText).X * GetGraphicsObject().GetTextScaleFactor());
            r.Height = (int)(sf.MeasureString(tbText).Y * GetGraphicsObject().GetTextScaleFactor());
            return r;
        }
    }
}
