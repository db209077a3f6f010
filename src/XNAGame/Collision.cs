/*
 * Tests whether the mouse cursor lies inside a graphics object's box. It converts the object's
 * position and size into an integer Rectangle and the mouse state into a Point, then asks
 * Rectangle.Contains.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XNAGame
{
    public static class Collision
    {
        public static bool RectanglePointCollision(Rectangle rect, Point p) { return rect.Contains(p); }
        /// <summary>
        /// Position and size are cast to int, which cuts off fractions, so X 10.7 with width 5.9
        /// covers X 10 to 14. Rotation is ignored.
        /// </summary>
        public static Rectangle GraphicsObjectToRectangle(GraphicsObject go) { return new Rectangle((int)go.GetPosition().X, (int)go.GetPosition().Y, (int)go.GetSize().X, (int)go.GetSize().Y); }
        public static Point MouseStateToPoint(MouseState ms) { return new Point(ms.X, ms.Y); }
        public static bool GraphicsObjectMousePointCollision(GraphicsObject go, MouseState ms) { return RectanglePointCollision(GraphicsObjectToRectangle(go), MouseStateToPoint(ms)); }
    }
}
