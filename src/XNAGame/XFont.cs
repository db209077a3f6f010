/*
 * Wraps a GraphicsObject and passes colour reads and writes to it. SetGraphicsObject must come
 * first, since both colour methods use the stored object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNAGame
{
    public class XFont
    {
        public void SetGraphicsObject(ref GraphicsObject go) => gobj = go;
        public GraphicsObject GetGraphicsObject(){ return gobj; }
        public void SetColor(Color col) => gobj.SetColorToUse(col);
        public Color GetColor() { return gobj.GetColor(); }
        private GraphicsObject gobj;
    }
}
