using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNAGAME
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        public static SpriteFont DefaultFont;
        /// <summary>
        /// Static so that scenes can push or return to other scenes without holding a reference to
        /// the game.
        /// </summary>
        public static Scene.GameSceneManager SceneManager;
        private MouseState preMouseState = Mouse.GetState();

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            this.IsMouseVisible = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The manager is a game component, so it must be created and added before
            // base.Initialize so that it gets initialised too.
            SceneManager = new XNAGAME.Scene.GameSceneManager(this);

            this.Components.Add(SceneManager);

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // This must happen before AddScene, which copies the manager's Sprite into each scene
            // as it is pushed.
            SceneManager.Sprite = spriteBatch;

            // Loaded before the first scene is pushed, because MainMenu reads DefaultFont in its
            // own LoadContent.
            DefaultFont = Content.Load<SpriteFont>("SpriteFont1");
            // Each scene joins Components only here, after Initialize; the manager calls
            // scene.Initialize itself so the scene's content is loaded.
            SceneManager.AddScene(new XNAGAME.MainMenu(this));
        }



        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
       protected override void Update(GameTime gameTime)
        {
            // The gamepad Back button quits from any scene.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clears once per frame before the active scene draws; GamePlay also clears again on
            // its own.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }
        
    }

    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game= new Game1())
            {
            game.Run();
            }
        }
    }

}
