using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using XNAGAME.Screen;

namespace XNAGAME.Scene
{
    /// <summary>
    /// Base for every scene: it carries the name that GameSceneManager.Back searches for, the
    /// SpriteBatch the manager hands over in AddScene, and a list of screens that are updated and
    /// drawn in list order. Subclasses that override Update or Draw reach the screens only by
    /// calling base.
    /// </summary>
    public abstract class GameScene : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public string Name;
        public SpriteBatch Sprite;
        public List<ScreenBase> Screens;

        public GameScene(Microsoft.Xna.Framework.Game game, string name)
            : base(game)
        {
            Name = name;
            Screens = new List<ScreenBase>();
        }

        public override void Update(GameTime gameTime)
        {
            foreach (ScreenBase screen in Screens)
            {
                screen.Update(gameTime);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (ScreenBase screen in Screens)
            {
                screen.Draw(gameTime, Sprite);
            }
            base.Draw(gameTime);
        }
    }
}
