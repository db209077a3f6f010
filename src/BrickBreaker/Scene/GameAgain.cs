/*
 * Win screen shown as its own scene: it draws a background picture with a centred red message and
 * waits for a key. Enter goes back to the main menu through the scene manager, dropping the scenes
 * stacked above it, and Escape closes the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNAGAME.Scene
{
    public class GameAgain : Scene.GameScene
    {
        SpriteBatch spriteBatch;
        Texture2D mySpriteTexture;
        string Message = "You Win !!'Enter' Or 'Esc' The Game";
        SpriteFont font;
        public Vector2 Position;
        Vector2 MessageVector;


        public GameAgain(Microsoft.Xna.Framework.Game game)
            : base(game, "GameAgain")
        {

        }

        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(this.GraphicsDevice);
            mySpriteTexture = Game.Content.Load<Texture2D>("gamewi");
            font = Game1.DefaultFont;
            Vector2 center = font.MeasureString(Message) / 2;
            // Centres the message on (400, 300) by subtracting half its measured size, rounded up
            // to whole pixels.
            MessageVector = new Vector2((float)System.Math.Ceiling(400 - center.X), (float)System.Math.Ceiling(300 - center.Y));

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)

        {
           KeyboardState curKeyboardState = Keyboard.GetState();
            // Both keys are checked on every frame that they are held down.
            if (curKeyboardState.IsKeyDown(Keys.Enter))
            {
               Game1.SceneManager.Back("MainMenu");
            }
            if (curKeyboardState.IsKeyDown(Keys.Escape))
            {
                this.Game.Exit();

            }
        }

        public override void Draw(GameTime gameTime)
        {
            this.Sprite.Begin();

            // Starting ten pixels left of the screen and 810 wide, the picture covers x from -10
            // to 800.
            Rectangle r_source = new Rectangle(-10, 0, 810, 480);
            this.Sprite.Draw(mySpriteTexture, r_source, Color.White);
            this.Sprite.DrawString(font, Message, MessageVector, Color.Red);
            this.Sprite.End();
            base.Draw(gameTime);
        }
    }
}
