using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNAGAME.Scene
{
    /// <summary>
    /// Scene that runs the brick-breaking game itself
    /// </summary>
    public class GamePlay : Scene.GameScene
    {

        /// <summary>
        /// 5 x 4 = 20 blocks, which is the score needed to win.
        /// </summary>
        private const int blocksColumns = 5;
        private const int blocksRows = 4;
        private SpriteBatch spriteBatch;
        private Rectangle viewportRect;
        private SpriteFont font;
        private MouseState prevMouseState;
        string strMsg;
        int score = 0;
        float ballspeed = 1.0f;
        private GameObject back, ball, bar;
        private GameObject[,] blocks;


        private bool paused = false;

        #region XNA Methods
        public GamePlay(Microsoft.Xna.Framework.Game game)
            : base(game, "GamePlay")
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            viewportRect = new Rectangle(0, 0,
                GraphicsDevice.Viewport.Width,
                GraphicsDevice.Viewport.Height);

            // Seeded here so the bar does not jump to the mouse on the first frame unless the
            // mouse actually moves.
            prevMouseState = Mouse.GetState();

            font = Game.Content.Load<SpriteFont>("SpriteFont1");

            strMsg = "Enter 'Down' To Start or Pause";

            // initializing back object 
            back = new GameObject(Game.Content.Load<Texture2D>("back"));
            // initializing ball object
            ball = new GameObject(Game.Content.Load<Texture2D>("ball"));
            // initializing bar object 
            bar = new GameObject(Game.Content.Load<Texture2D>("bar"));
            // initializing blocks
            blocks = new GameObject[blocksRows, blocksColumns];
            for (int row = 0; row < blocksRows; row++)
                for (int column = 0; column < blocksColumns; column++)
                    blocks[row, column] = new GameObject(Game.Content.Load<Texture2D>("block"));

            //Setting ball configuration
            ball.position = new Vector2(viewportRect.Width / 2 - ball.center.X, viewportRect.Height - ball.sprite.Height - bar.sprite.Height);
            // The initial horizontal direction is left about one time in five, based on the
            // clock's millisecond, and otherwise right; the ball always starts moving upward.
            ball.velocity = new Vector2(DateTime.Now.Millisecond % 5 == 0 ? -5 : 5, -5);

            //Setting bar configuration
            bar.position = new Vector2(viewportRect.Width / 2 - bar.center.X, viewportRect.Height - bar.sprite.Height);
            bar.velocity = new Vector2(5, 0);

            //Define blocks position
            for (int row = 0; row < blocksRows; row++)
            {
                for (int column = 0; column < blocksColumns; column++)

                {
                    //Multiplying the sprite width on X axis with the current column offset, and the sprite height plus 20% padding with the current row

                    blocks[row, column].position = new Vector2((column + .7f) * (blocks[row, column].sprite.Width * 1f), (row + 1) * (blocks[row, column].sprite.Height * 1.2f));
                    blocks[row, column].alive = true;

                }
            }

            // The round starts paused, with the prompt shown, until Down is pressed.
            BeginPause();
        }

        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            KeyboardState nowKeyboardState = Keyboard.GetState();
            // Down toggles the pause even while paused, so it is checked before the !paused guard.
            checkPauseKey(nowKeyboardState);

            if (!paused)
            {
                UpdateBall();
                UpdateBlock();
                UpdateBar(nowKeyboardState);

                // Each block scores 1, so a score of one per block means every block is gone.
                if (score >= blocksRows * blocksColumns)
                {
                    Game1.SceneManager.AddScene(new GameAgain(Game));
                    // Pauses this scene so that it is idle if it is ever shown again.
                    BeginPause();

                }

            }
        }

        private void UpdateBlock()
        {
            Vector2 flip = Vector2.One;
            foreach (GameObject block in blocks)
            {
                if (block.alive && Collide(block, ball))
                {
                    // A centre distance below the sum of the half-widths counts as a hit on the
                    // top or bottom, so Y is flipped; otherwise it is treated as a side hit and X
                    // is flipped.
                    if (Math.Abs(Vector2.Distance(block.position + block.center, ball.position + ball.center)) < ball.center.X + block.center.X)
                    {
                        flip.Y = -1;
                    }
                    else
                    {
                        flip.X = -1;
                    }

                    // Several blocks can be hit in the same frame; each breaks, but the ball
                    // turns only once on each axis.
                    block.alive = false;

                    score++;

                }

            }
            ball.velocity *= flip;
        }

        private void UpdateBar(KeyboardState keyboardState)
        {
            // Check input/update bar position


            if (keyboardState.IsKeyDown(Keys.Left))
            {
                bar.position.X -= bar.velocity.X;
            }

            if (keyboardState.IsKeyDown(Keys.Right))
            {
                bar.position.X += bar.velocity.X;
            }

            MouseState curMouseState = Mouse.GetState();
            // The mouse overrides the keys only when it moves, and sets the bar's left edge rather
            // than its centre.
            if (curMouseState.X != prevMouseState.X)
                bar.position.X = curMouseState.X;
            prevMouseState = curMouseState;


            // Out of bounds checking

            if (bar.position.X < 0) bar.position.X = 0;
            // Clamped after both keyboard and mouse input, so the bar always stays fully on
            // screen.
            if (bar.position.X > viewportRect.Width - bar.sprite.Width) bar.position.X = viewportRect.Width - bar.sprite.Width;
        }

        private void UpdateBall()
        {
            // update ball position 

            ball.position += ball.velocity * ballspeed;

            // checic if cannot fall ball out of the edge of the game screnn horizontally

            if (ball.position.X + ball.sprite.Width > viewportRect.Width || ball.position.X < 0)
            {
                // Flips direction but does not move the ball back inside, so a fast ball can sit
                // past the edge for a frame.
                ball.velocity.X *= -1;
            }

            // if it touch the height of the game screen ,return the ball back

            if (ball.position.Y < 0)
            {
                ball.velocity.Y *= -1;
            }

            // checkif the ball hit the bar or not  

            if (ball.position.Y + ball.sprite.Height > viewportRect.Height - bar.sprite.Height)
            {
                if (Collide(bar, ball))
                {
                    // The bounce is steered by the offset from the bar's centre: 20 px right of
                    // centre adds 4 to X, then X is clamped to the range -5 to 5.
                    ball.velocity.X += ((ball.position.X + ball.center.X) - (bar.position.X + bar.center.X)) / 5;
                    ball.velocity.X = ball.velocity.X > 5 ? 5 : ball.velocity.X < -5 ? -5 : ball.velocity.X;
                    ball.velocity.Y *= -1;
                }
                else
                {

                    // The whole ball row is checked, so missing the bar here ends the round right
                    // away.
                    Game1.SceneManager.AddScene(new GameOver(Game));
                    BeginPause();
                }

            }
        }

        /// <summary>
        /// Axis-aligned box test; positions are truncated to int, so sub-pixel overlaps can be
        /// missed.
        /// </summary>
        private bool Collide(GameObject objA, GameObject objB)
        {
            Rectangle rectObjA = new Rectangle((int)objA.position.X, (int)objA.position.Y, objA.sprite.Width, objA.sprite.Height);
            Rectangle rectObjB = new Rectangle((int)objB.position.X, (int)objB.position.Y, objB.sprite.Width, objB.sprite.Height);

            return rectObjA.Intersects(rectObjB);
        }

        /// <summary>
        /// While paused, the update step is skipped and the prompt is drawn.
        /// </summary>
        private void BeginPause()
        {
            paused = true;
        }

        private void EndPause()
        {
            paused = false;
        }

        private void checkPauseKey(KeyboardState keyboardState)
        {
            // The pause key is Down, which matches the prompt text; it is edge-detected against
            // pauseKeyDown.
            bool IsPauseKeyDown = keyboardState.IsKeyDown(Keys.Down);
            if (!pauseKeyDown && IsPauseKeyDown)
            {
                if (!paused)
                {
                    BeginPause();
                }
                else
                    EndPause();
            }
            pauseKeyDown = IsPauseKeyDown;
        }

        private bool pauseKeyDown = false;
        #endregion

        #region Draw Method
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();
            // Drawing back 
            spriteBatch.Draw(back.sprite, viewportRect, Color.White);
            // Drawing ball 
            spriteBatch.Draw(ball.sprite, ball.position, Color.White);
            // Drawing bar 
            spriteBatch.Draw(bar.sprite, bar.position, Color.White);

            foreach (GameObject block in blocks)
            {
                if (block.alive)
                {
                    spriteBatch.Draw(block.sprite, block.position, Color.White);
                }
            }
            if (paused)
            {
                // Origin is half the measured text size, so the text is centred on the viewport at
                // 1.2x scale.
                spriteBatch.DrawString
                (font, strMsg, new Vector2(viewportRect.Center.X, viewportRect.Center.Y), Color.Red, 0,
                font.MeasureString(strMsg) / 2, 1.2f, SpriteEffects.None, 0);
            }
            spriteBatch.End();

            base.Draw(gameTime);

        }
        #endregion
    }
}
