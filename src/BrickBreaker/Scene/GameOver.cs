/*
 * Game-over screen shown as its own scene: it draws a background picture with a centred red
 * message. Enter returns to the main menu through Back, which pops the scenes above MainMenu, this
 * one included, off the stack. Escape closes the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNAGAME.Scene
{
    public class GameOver : Scene.GameScene
    {
        SpriteBatch spriteBatch;
        Texture2D mySpriteTexture;
        string Message = "Game Over !!'Enter' Or 'Esc' The Game";
        SpriteFont font;
        public Vector2 Position;
        Vector2 MessageVector;


        public GameOver(Microsoft.Xna.Framework.Game game)
            : base(game, "GameOver")
        {
          
        }

        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(this.GraphicsDevice);
            mySpriteTexture = Game.Content.Load<Texture2D>("gameov");
            font = Game1.DefaultFont;
            Vector2 center = font.MeasureString(Message) / 2;
            // The position centres Message on (400, 300) using half its measured size, rounded up
            // to whole pixels.
            MessageVector = new Vector2((float)System.Math.Ceiling(400 - center.X), (float)System.Math.Ceiling(300 - center.Y));
           


                base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState curKeyboardState = Keyboard.GetState();
            // Both checks look at whether the key is held, on every frame.
            if (curKeyboardState.IsKeyDown(Keys.Enter))
            {
               Game1.SceneManager.Back("MainMenu");
            }
            if (curKeyboardState.IsKeyDown(Keys.Escape))
            {
                this.Game.Exit();

            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            this.Sprite.Begin();

            // The background is stretched to an 800 by 480 rectangle before the text is drawn, so
            // the message appears over it.
            Rectangle r_source = new Rectangle(0, 0, 800, 480);
            this.Sprite.Draw(mySpriteTexture, r_source, Color.White);
            this.Sprite.DrawString(font, "Game Over!!'Enter' Or 'Esc' The Game", MessageVector, Color.Red);
            this.Sprite.End();
            base.Draw(gameTime);
        }
    }
}
