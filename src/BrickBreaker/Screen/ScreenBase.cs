/*
 * Base for a screen held by a GameScene, which calls Update and Draw on it each frame and passes
 * its SpriteBatch to Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGAME.Screen
{
    public abstract class ScreenBase
    {
        public Microsoft.Xna.Framework.Game Game;

        public abstract void Update(GameTime gameTime);

        public abstract void Draw(GameTime gameTime, SpriteBatch sprite);


        public ScreenBase(Microsoft.Xna.Framework.Game game)
        {
            Game = game;
        }
    }
}
