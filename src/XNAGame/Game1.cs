using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNAGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game, GameControl
    {
        /// <summary>
        /// Assigned to Window.Title in Initialize.
        /// </summary>
        private const string window_title = "Astral Catapult";
        /// <summary>
        /// Width and height set the back buffer size and are used to centre menu logos.
        /// WINDOW_HEIGHT is also the scroll limit in Update: scrolling down happens only while
        /// scroll Y is above 700.
        /// </summary>
        public const int WINDOW_WIDTH = 480;
        public const int WINDOW_HEIGHT = 700;
        /// <summary>
        /// The Next Level button returns to the main menu once CURRENT_LEVEL goes above this value.
        /// With 5, finishing level 5 raises the number to 6, and the player is sent to the main
        /// menu instead of loading a level.
        /// </summary>
        public const int MAX_LEVELS = 5;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Static state shared by Update, the loaders and the menu button delegates. It is created
        /// in game_init, so nothing here may be used before Initialize has run.
        /// </summary>
        private static GraphicsManager graphicsMan;
        private static SoundManager soundMan;
        private static Ball ball;
        /// <summary>
        /// Stays null until LoadLevel first succeeds; level_init checks this null to decide whether
        /// there are old objects to delete.
        /// </summary>
        private static Platform[] platformArray; // All the platforms in the level
        private static Powerup[] powerupArray; // All the powerups in the level

        // Menu Stuff
        private static UIManager uiman = new UIManager();
        private static UIMenuManager menuman = new UIMenuManager();
        /// <summary>
        /// Passed to each Powerup in LoadLevel. Update opens the pause menu on Escape only when
        /// popman reports no active popup (-1).
        /// </summary>
        private static UIPopupManager popman = new UIPopupManager();
        /// <summary>
        /// Menu ids stay -1 until init_user_interface stores the ids that menuman.AddMenu returns.
        /// Button delegates read these fields when clicked, not when they are created, so a button
        /// can refer to a menu that was built after it.
        /// </summary>
        private int main_menu_id = -1;
        private int level_select_menu_id = -1;
        private int in_game_menu_id = -1;
        private int win_menu_id = -1;
        private int options_menu_id = -1;
        private int how_to_menu_id = -1;
        /// <summary>
        /// Element ids of the options menu's title and background, kept so the in-game Options
        /// button can move just those two elements into a different group.
        /// </summary>
        private int options_menu_title_id = -1;
        private int options_menu_background_id = -1;

        /// <summary>
        /// Graphics object id of the current level background. It is -1 before the first load; each
        /// LoadLevel removes the old object and adds a new one, so one level background exists at a
        /// time.
        /// </summary>
        private static int backgroundImageIndex = -1;

        /// <summary>
        /// Input wrappers updated at the top of each Update, before the UI managers read them.
        /// </summary>
        private static XKeyboard xk = new XKeyboard();
        private static XMouse xm = new XMouse();

        public enum GameState { mainMenu, levelSelect, gameplay, levelComplete, gameSummary };
        public static GameState currentGameState = GameState.mainMenu;

        /// <summary>
        /// Element counts copied from the last level data that loaded.
        /// </summary>
        private static int PLATFORM_COUNT;
        private static int POWERUP_COUNT;
        /// <summary>
        /// Number and file of the loaded level. Restart and Replay reload CURRENT_LEVEL_FILE, while
        /// Next Level builds the next file name from the number.
        /// </summary>
        private static int CURRENT_LEVEL = 0;
        private static string CURRENT_LEVEL_FILE = "";
        /// <summary>
        /// Gates ball physics and scrolling in Update's gameplay case; graphicsMan.doUpdate is
        /// switched with it in each place the world is paused or resumed.
        /// </summary>
        private static bool shouldUpdate = true;

        /// <summary>
        /// Command-line arguments, read later in Initialize once the graphics device exists.
        /// </summary>
        private string[] _args;

        /// <summary>
        /// Only records the arguments and requests the window size; the game itself is built later
        /// in Initialize, because the graphics device is not ready yet.
        /// </summary>
        public Game1(string[] args)
        {
            _args = args;

            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferHeight = WINDOW_HEIGHT;
            graphics.PreferredBackBufferWidth = WINDOW_WIDTH;

            // Menus are driven by mouse clicks, so the system cursor is kept visible.
            this.IsMouseVisible = true;

            // Content loads resolve their asset names relative to this folder.
            Content.RootDirectory = "Content";
        }

        // Level Initialization
        public bool level_init(String fname, int level_number)
        {
            // Old platforms and powerups are deleted once a level has been loaded; before that
            // both arrays are still null.
            if (platformArray != null)
            {
                // LoadLevel assigns both arrays in the same call, so powerupArray is set whenever
                // platformArray is.
                foreach (Platform i in platformArray)
                    i.Delete();

                foreach (Powerup p in powerupArray)
                    p.Delete();
            }
                // Loads the level from the designated level file
                if (LoadLevel(fname))
                {
                    // The level number and file are recorded only after a successful load. Restart
                    // and Replay read these two values.
                    CURRENT_LEVEL = level_number;
                    CURRENT_LEVEL_FILE = fname;
                    graphicsMan.doUpdate = true;
                    shouldUpdate = true;
                    // Re-sorts draw order now that LoadLevel has added new platform, powerup and
                    // background objects.
                    graphicsMan.SortObjectListByDepth(true);

                    return true;
                }
                //  Level couldn't be loaded. Halt!
                return false;
        }

        /// <summary>
        /// Must run after the graphics device exists. It makes new managers and a new ball, and
        /// graphicsMan.Init must come before ball.Init, because the ball registers graphics with
        /// it.
        /// </summary>
        public void game_init(String levelName)
        {
            graphicsMan = new GraphicsManager();
            soundMan = new SoundManager();
            ball = new Ball();

            // Common Initialization
            graphicsMan.Init(GraphicsDevice, Content);
            ball.Init(ref graphicsMan, ref soundMan, Content);
            // reset_game and each level-start button set this same starting scroll of (0, 1000).
            graphicsMan.SetScroll(new Vector2(0, 1000));

            // Loads the specified level
            // The named level loads as level 0, so Restart and Replay reload its file and Next
            // Level goes on to level 1. A level that can't be loaded starts the default new game.
            if (levelName.Length > 0 && level_init(levelName, 0))
            {
                // Passing false builds the menus but leaves all of them inactive, so play starts
                // at once in the named level.
                init_user_interface(false);
                SetGameState(GameState.gameplay);
            }
            else // Default New Game Mode
            {
                // Game Initialization
                level_init(StringResources.LEVEL_01_FILE_NAME, 1);
                // Level 1 is loaded behind the main menu, which is built and made active.
                init_user_interface(true);

                SetGameState(GameState.mainMenu);
            }

            // Sorted again because building the menus added many graphics objects after
            // level_init's sort.
            graphicsMan.SortObjectListByDepth(true);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            // Update input manager stuff
            xk.Update();
            xm.Update();

            // Update dash stuff
            uiman.Update(xk, xm);
            // Menus and popups handle input before the state switch below, so a click that changes
            // the state is acted on in the same frame.
            menuman.Update(xk, xm);
            popman.Update(xk, xm);

            // Escape pauses only during gameplay or level-complete and only when no popup is
            // showing; in every other case the key does nothing here.
            if (xk.keyup(Keys.Escape))
                if (currentGameState == GameState.gameplay || currentGameState == GameState.levelComplete)
                    if (popman.GetActivePopupID() == -1)
                    {
                        // PauseGame deactivates every menu first, so the in-game menu activated
                        // next is the only one open.
                        PauseGame();
                        menuman.SetActiveMenu(in_game_menu_id);
                    }

            switch (currentGameState)
            {
                case GameState.gameplay:
                    if (shouldUpdate)
                    {
                        // Platform collisions are checked before the ball moves, and powerup
                        // collisions after, against the new position.
                        ball.DetectPlatformCollisions(platformArray, gameTime);

                        ball.update(gameTime, graphicsMan);
                        ball.DetectPowerupCollisions(powerupArray);

                        // Scroll up
                        if (Mouse.GetState().Y < 50)
                            graphicsMan.MoveScroll(new Vector2(0, 5));

                        // Screen Scrolling
                        if (ball.GetPositionCentered().Y + graphicsMan.GetScroll().Y < 200)
                        {
                            // The ball's screen Y is its world Y plus scroll Y. Inside the top 200
                            // pixels the view scrolls up faster the higher the ball is: at 100 the
                            // amount is (1 - 0.5) * 5 = 2.5 per frame, at 0 it is 5, and above the
                            // top edge it goes over 5. This adds to the 5 per frame from the mouse
                            // being near the top.
                            float dist = ball.GetPositionCentered().Y + graphicsMan.GetScroll().Y;
                            float scrollAmt = ((1 - (dist / 200)) * 5f);
                            graphicsMan.MoveScroll(new Vector2(0, scrollAmt ));
                        }
                        else if (ball.GetPositionCentered().Y + graphicsMan.GetScroll().Y > 500
                            && graphicsMan.GetScroll().Y > WINDOW_HEIGHT)
                        {
                            // Below screen Y 500, and while scroll Y is still over WINDOW_HEIGHT,
                            // the view scrolls down in proportion: a ball at 600 gives (600 - 500)
                            // / 100 * -5 = -5 per frame, and one at 550 gives -2.5.
                            float scrollAmt = ((ball.GetPositionCentered().Y + graphicsMan.GetScroll().Y - 500) / 100) * (-5);
                            graphicsMan.MoveScroll(new Vector2(0, scrollAmt));
                        }
                    }
                    break;

                case GameState.levelComplete:
                    // This runs every frame while the level is complete, keeping the world frozen
                    // and the win menu active unless the pause menu was opened over it.
                    if (menuman.GetActiveMenu() == -1)
                        menuman.SetActiveMenu(win_menu_id);
                    // Runs each frame of this state, holding the world frozen while the win menu
                    // or the pause menu is up.
                    shouldUpdate = false;
                    graphicsMan.doUpdate = false;
                    break;
                // Menu screens need no logic here; the UI managers above already handled their
                // input.
                case GameState.mainMenu:
                    break;

                case GameState.levelSelect:
                    break;
            }

            // Called in every state, so menu graphics keep updating; the world is frozen only
            // through graphicsMan.doUpdate.
            graphicsMan.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// Used by Continue and Back to Checkpoint. It closes all menus, clears both freeze flags
        /// and returns to the gameplay screen.
        /// </summary>
        public void ResumeGame()
        {
            menuman.DeactivateAllMenus();
            graphicsMan.doUpdate = true;
            shouldUpdate = true;
            SetGameState(GameState.gameplay);
        }

        /// <summary>
        /// Only freezes the world and closes menus; currentGameState is unchanged, so Update keeps
        /// running the gameplay case but skips physics because shouldUpdate is false.
        /// </summary>
        public void PauseGame()
        {
            menuman.DeactivateAllMenus();
            shouldUpdate = false;
            graphicsMan.doUpdate = false;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Renders all the images.
            graphicsMan.Render();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Each case hides every group and then shows one, so the strings here must match those
        /// passed to SetGroupName on menus and elements. The state is stored after the groups
        /// change.
        /// </summary>
        public void SetGameState(GameState stateToSet)
        {
            switch(stateToSet)
            {
                case GameState.mainMenu:
                    graphicsMan.HideAllGroups();
                    graphicsMan.ShowGroup("mainmenu");
                  
                    break;
                case GameState.levelSelect:
                    graphicsMan.HideAllGroups();
                    graphicsMan.ShowGroup("levelselect");
                    break;
                case GameState.gameplay:
                    graphicsMan.HideAllGroups();
                    graphicsMan.ShowGroup("gameplay");



                    break;
                case GameState.levelComplete:
                    graphicsMan.HideAllGroups();
                    graphicsMan.ShowGroup("levelcomplete");
                    break;
                case GameState.gameSummary:
                    graphicsMan.HideAllGroups();
                    graphicsMan.ShowGroup("gamesummary");
                    break;
            }
            currentGameState = stateToSet;
        }

        protected override void Initialize()
        {
            // Sets the title of the window
            Window.Title = window_title;

            string levelArg = "";

            //Set variable from console args
            if (_args.Length == 2)
            {
                if (_args[0] == "-l")
                    levelArg = _args[1];
            }


            // Runs before base.Initialize, so the game and its menus are built before LoadContent
            // creates the SpriteBatch.
            game_init(levelArg);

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
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Removes the ball's graphics object, re-inits the ball at its spawn position with zero
        /// velocity, resets scroll, unfreezes, clears particles and switches to gameplay, then
        /// loads the level. The return value is level_init's, so false means the file failed after
        /// the ball and scroll were already reset.
        /// </summary>
        public bool reset_game(String levelName, int levelNumber)
        {
            #region Ball Initialization
            graphicsMan.RemoveGraphicsObject(ball.GraphicsObjectID());
            ball.Init(ref graphicsMan, ref soundMan, Content);
            #endregion
            ball.SetPos(ball.SpawnPosition);
            ball.SetVelocity(Vector2.Zero);
            graphicsMan.SetScroll(new Vector2(0, 1000));
            graphicsMan.doUpdate = true;
            shouldUpdate = true;
            graphicsMan.KillAllParticles(ref graphicsMan);
            SetGameState(GameState.gameplay);
            return level_init(levelName, levelNumber);
        }

        /* ======================================================
         * Gameplay Functions
         * ====================================================== */
        public bool LoadLevel(string filename)
        {
            // ReadFromFile fills a nullable LevelData; the cast below runs only when it reported
            // success.
            LevelData? levelData;
            if (LevelData.ReadFromFile(filename, out levelData))
            {
                LevelData getLevelData = (LevelData)levelData;
                PLATFORM_COUNT = getLevelData.Platforms.Count;
                POWERUP_COUNT = getLevelData.Powerups.Count;
                // Collected powerups are reset before the new level's powerups are created.
                Powerup.resetcollectedpowerups();
                // Adds the ball radius to both coordinates of the level's spawn point, so a spawn
                // at (x, y) becomes (x + r, y + r).
                ball.SetStartPosition(getLevelData.SpawnPoint + new Vector2(BallProperties.RADIUS, BallProperties.RADIUS));
                // Sets up the Platforms
                int index;
                platformArray = new Platform[getLevelData.Platforms.Count];
                index = 0;
                // Platforms are created in file order, so array index matches their position in
                // the level data; powerups below follow the same pattern.
                foreach (PlatformData platform in getLevelData.Platforms)
                {
                    platformArray[index] = new Platform();
                    platformArray[index].Init(platform.Position, platform.Size, platform.Type, ref graphicsMan);
                    index++;
                }

                // Sets up the Powerups
                powerupArray = new Powerup[getLevelData.Powerups.Count];
                index = 0;
                foreach (PowerupData powerup in getLevelData.Powerups)
                {
                    powerupArray[index] = new Powerup();
                    powerupArray[index].Init(powerup.Position, powerup.Type, ref graphicsMan, ref popman);
                    index++;
                }

                //refresh the ball
                ball.refreshballdata();

                /* Sets up the background image */
                // Try setting up the background
                if (backgroundImageIndex != -1)
                    graphicsMan.RemoveGraphicsObject(backgroundImageIndex);

                // The old background was removed above, and a new object is added on every load.
                backgroundImageIndex = graphicsMan.AddGraphicsObject();

                // Loads the specified background, if specified.
                if ((getLevelData.BackgroundImageName != "") && (getLevelData.BackgroundImageName != null))
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).LoadTexture(getLevelData.BackgroundImageName);
                else // Loads  the default background
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).LoadTexture("BackgroundLong");

                // The filename is compared exactly, so a path or different casing takes the
                // default branch.
                if (filename == "level02.ascl")
                {
                    // Places the image's top at minus its height, so its bottom edge sits at Y 0;
                    // a 2000-pixel-tall image goes to Y -2000, with parallax 1.
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetPosition(new Vector2(0, -graphicsMan.GetGraphicsObject(backgroundImageIndex).GetSize().Y));
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetParallax(1f);
                }
                else if (filename == "level03.ascl")
                {
                    // Same as level02 but 600 pixels lower: a 2000-pixel image goes to Y -1400,
                    // with parallax 0.2.
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetPosition(new Vector2(0, -graphicsMan.GetGraphicsObject(backgroundImageIndex).GetSize().Y+600f));
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetParallax(.2f);
                }
                else
                {
                    // Puts 60% of the image above Y 0: a 2000-pixel image goes to Y -1200, with
                    // parallax 0.5.
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetPosition(new Vector2(0, -(graphicsMan.GetGraphicsObject(backgroundImageIndex).GetSize().Y * 0.6f)));
                    graphicsMan.GetGraphicsObject(backgroundImageIndex).SetParallax(0.5f);
                }

                // Layer 0.1 is the same layer used by the menu backgrounds. Unlike them, the level
                // background scrolls with the world.
                graphicsMan.GetGraphicsObject(backgroundImageIndex).SetLayer(0.1f);
                graphicsMan.GetGraphicsObject(backgroundImageIndex).SetScrollWithWorld(true);


                return true;
            }
            else
            {
                return false;
            }
        }

        /* ======================================================
         * User Interface Functions
         * ====================================================== */

        // Adds the UIMenu for in game
        public void add_in_game_menu()
        {
            // Builds the pause menu, shown under the gameplay group over the frozen level.
            Vector2 buttonPos = new Vector2(140, 200);
            UIMenu ingame = new UIMenu();
            ingame.SetMenuFontName("arialFont24");

            #region Buttons
            int idButton1 = ingame.AddMenuItem(ref graphicsMan, "Continue", buttonPos);
            // Only this menu's items are set to layer 1; the other menus leave their items' layers
            // unchanged.
            ingame.GetMenuItem(idButton1).GetGraphicsObject().SetLayer(1);

            ingame.GetMenuItem(idButton1).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                ResumeGame();
            }));

            // Buttons are stacked one font line apart, measured from "M". A line height of 28
            // would place them at Y 200, 228, 256, 284 and 312.
            float height = ingame.GetMenuItem(idButton1).GetGraphicsObject().GetSpriteFont().MeasureString("M").Y;
            buttonPos.Y += height;

             int idButton4 = ingame.AddMenuItem(ref graphicsMan, "Back to Checkpoint", buttonPos);
            ingame.GetMenuItem(idButton4).GetGraphicsObject().SetLayer(1);

            ingame.GetMenuItem(idButton4).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // Calls the ball's gameover and then resumes play.
                ball.gameover();
                ResumeGame();
            }));

            buttonPos.Y += height;
            int idButton2 = ingame.AddMenuItem(ref graphicsMan, "Restart", buttonPos);
            ingame.GetMenuItem(idButton2).GetGraphicsObject().SetLayer(1);

            ingame.GetMenuItem(idButton2).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // Reloads the current file under the current number; menus are closed after
                // reset_game has already set the gameplay state.
                reset_game(CURRENT_LEVEL_FILE, CURRENT_LEVEL);
                menuman.DeactivateAllMenus();
            }));

            buttonPos.Y += height;
            int idButton3 = ingame.AddMenuItem(ref graphicsMan, StringResources.options, buttonPos);
            ingame.GetMenuItem(idButton3).GetGraphicsObject().SetLayer(1);

            ingame.GetMenuItem(idButton3).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // Opened from this pause menu, the options menu moves into the gameplay group so
                // it shows over the level. Its title and background stay in the mainmenu group, so
                // they stay hidden. The main menu's Options button later moves the menu back to
                // mainmenu.
                menuman.GetMenu(options_menu_id).SetGroupName("gameplay");
                menuman.GetMenu(options_menu_id).GetMenuItem(options_menu_title_id).GetGraphicsObject().SetGroupName("mainmenu");
                menuman.GetMenu(options_menu_id).GetMenuItem(options_menu_background_id).GetGraphicsObject().SetGroupName("mainmenu");
                menuman.SetActiveMenu(options_menu_id);
                // Keeps the world frozen while options are open; SetGameState then re-shows the
                // gameplay group.
                graphicsMan.doUpdate = shouldUpdate = false;
                SetGameState(GameState.gameplay);
            }));


            buttonPos.Y += height;
            int idButton6 = ingame.AddMenuItem(ref graphicsMan, "Quit", buttonPos);
            ingame.GetMenuItem(idButton6).GetGraphicsObject().SetLayer(1);

           ingame.GetMenuItem(idButton6).SetOnLClickEvent(new UIE_OnLClick(delegate ()
           { 
               // Leaves the level loaded and the freeze flags as they are; Play or a level button
               // reloads a level and sets both flags again.
               menuman.SetActiveMenu(main_menu_id); SetGameState(GameState.mainMenu); 
           }));
            #endregion

            #region Highlight indicator
            // Each menu gets its own highlight object: the btn_test texture at 0.7 scale, fixed to
            // the screen rather than scrolling with the world.
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);

            ingame.SetMenuSelectionGraphicsObject(highlightIndicator);
            #endregion
            ingame.SetGroupName("gameplay");

            // The menu is registered before its first item is selected; the delegates above
            // capture local ids and the Game1 fields.
            in_game_menu_id = menuman.AddMenu(ref ingame);
            ingame.SetActiveMenuItem(0);
        }

        // Adds the UIMenu for the level select page
        public void add_level_select_menu()
        {
            Vector2 buttonPos = new Vector2(140, 270);
            UIMenu levelselect = new UIMenu();
            levelselect.SetMenuFontName("arialFont24");

            #region Image Objects
            UImage logo = new UImage();

            int logoGObjID = graphicsMan.AddGraphicsObject();
            GraphicsObject logoGObj = graphicsMan.GetGraphicsObject(logoGObjID);
            logo.SetGraphicsObject(ref logoGObj);

            logo.GetGraphicsObject().LoadTexture("title_logo");
            logo.GetGraphicsObject().SetScrollWithWorld(false);
            // Centres the logo horizontally and places it 50 pixels above the screen middle minus
            // its height. A 300 by 150 logo lands at (240 - 150, 350 - 150 + 50) = (90, 250).
            float posX = WINDOW_WIDTH / 2 - logo.GetGraphicsObject().GetSize().X / 2;
            float posY = (WINDOW_HEIGHT / 2) - logo.GetGraphicsObject().GetSize().Y;
            logo.GetGraphicsObject().SetPosition(new Vector2(posX, posY + 50));

            #region BG for main menu
            UImage b = new UImage();
            int b_gObject = graphicsMan.AddGraphicsObject();
            GraphicsObject bg_obj = graphicsMan.GetGraphicsObject(b_gObject);
            b.SetGraphicsObject(ref bg_obj);

            // The background is placed 100 pixels above the top and tagged levelselect so it shows
            // with this screen.
            b.GetGraphicsObject().SetPosition(new Vector2(0, -100));
            b.GetGraphicsObject().SetScrollWithWorld(false);
            b.GetGraphicsObject().LoadTexture("mainmenubackground");
            b.GetGraphicsObject().SetLayer(0.1f);
            b.GetGraphicsObject().SetGroupName("levelselect");

            #endregion
            #endregion

            #region Buttons
            // The five level buttons differ only in the file constant and number passed to
            // level_init. Each one then unfreezes, resets the scroll, closes menus and enters
            // gameplay.
            int idButton1 = levelselect.AddMenuItem(ref graphicsMan, StringResources.lvl1, buttonPos);

            float height = levelselect.GetMenuItem(idButton1).GetGraphicsObject().GetSpriteFont().MeasureString("M").Y;

            levelselect.GetMenuItem(idButton1).SetOnLClickEvent(new UIE_OnLClick(delegate ()
               {
                  level_init(StringResources.LEVEL_01_FILE_NAME, 1);
                  graphicsMan.doUpdate = true;
                  shouldUpdate = true;
                  graphicsMan.SetScroll(new Vector2(0, 1000));
                  menuman.DeactivateAllMenus();
                  SetGameState(GameState.gameplay);
               }));

            

            buttonPos.Y += height;
            int idButton2 = levelselect.AddMenuItem(ref graphicsMan, StringResources.lvl2, buttonPos);
            levelselect.GetMenuItem(idButton2).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                level_init(StringResources.LEVEL_02_FILE_NAME, 2);
                graphicsMan.doUpdate = true;
                shouldUpdate = true;
                graphicsMan.SetScroll(new Vector2(0, 1000));
                menuman.DeactivateAllMenus();
                SetGameState(GameState.gameplay);
            }));

            buttonPos.Y += height;
            int idButton3 = levelselect.AddMenuItem(ref graphicsMan, StringResources.lvl3, buttonPos);
            levelselect.GetMenuItem(idButton3).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                level_init(StringResources.LEVEL_03_FILE_NAME, 3);
                graphicsMan.doUpdate = true;
                shouldUpdate = true;
                graphicsMan.SetScroll(new Vector2(0, 1000));
                menuman.DeactivateAllMenus();
                SetGameState(GameState.gameplay);
            }));

          

            buttonPos.Y += height;
            int idButton4 = levelselect.AddMenuItem(ref graphicsMan, StringResources.lvl4, buttonPos);
            levelselect.GetMenuItem(idButton4).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                level_init(StringResources.LEVEL_04_FILE_NAME, 4);
                graphicsMan.doUpdate = true;
                shouldUpdate = true;
                graphicsMan.SetScroll(new Vector2(0, 1000));
                menuman.DeactivateAllMenus();
                SetGameState(GameState.gameplay);
            }));



            buttonPos.Y += height;
            int idButton5 = levelselect.AddMenuItem(ref graphicsMan, StringResources.lvl5, buttonPos);
            levelselect.GetMenuItem(idButton5).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                level_init(StringResources.LEVEL_05_FILE_NAME, 5);
                graphicsMan.doUpdate = true;
                shouldUpdate = true;
                graphicsMan.SetScroll(new Vector2(0, 1000));
                menuman.DeactivateAllMenus();
                SetGameState(GameState.gameplay);
            }));



            buttonPos.Y += height;
            int idButton6 = levelselect.AddMenuItem(ref graphicsMan, StringResources.back, buttonPos);
            // Back closes this menu, reopens the main menu and shows the mainmenu group.
            levelselect.GetMenuItem(idButton6).SetOnLClickEvent(new UIE_OnLClick(delegate () { menuman.DeactivateAllMenus(); menuman.SetActiveMenu(main_menu_id); SetGameState(GameState.mainMenu); }));
            #endregion

            #region Highlight indicator
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);

            levelselect.AddElement(ref logo);
            levelselect.AddElement(ref b);
            levelselect.SetMenuSelectionGraphicsObject(highlightIndicator);
            #endregion
            // Shown when SetGameState(levelSelect) makes the levelselect group visible.
            levelselect.SetGroupName("levelselect");

            level_select_menu_id = menuman.AddMenu(ref levelselect);
            levelselect.SetActiveMenuItem(0);
        }

        // Adds the UIMenu for options
        public void add_options_menu()
        {
            Vector2 buttonPos = new Vector2(140, 270);
            UIMenu optionsmenu = new UIMenu();
            optionsmenu.SetMenuFontName("arialFont24");

            #region title
            UImage logo = new UImage();

            int logoGObjID = graphicsMan.AddGraphicsObject();
            GraphicsObject logoGObj = graphicsMan.GetGraphicsObject(logoGObjID);
            logo.SetGraphicsObject(ref logoGObj);

            logo.GetGraphicsObject().LoadTexture("title_logo");
            logo.GetGraphicsObject().SetScrollWithWorld(false);
            float posX = WINDOW_WIDTH / 2 - logo.GetGraphicsObject().GetSize().X / 2;
            float posY = (WINDOW_HEIGHT / 2) - logo.GetGraphicsObject().GetSize().Y;
            logo.GetGraphicsObject().SetPosition(new Vector2(posX, posY + 50));
            logo.GetGraphicsObject().SetGroupName("mainmenu");
            #endregion

            #region BG for main menu
            UImage b = new UImage();
            int b_gObject = graphicsMan.AddGraphicsObject();
            GraphicsObject bg_obj = graphicsMan.GetGraphicsObject(b_gObject);
            b.SetGraphicsObject(ref bg_obj);

            b.GetGraphicsObject().SetPosition(new Vector2(0, -100));
            b.GetGraphicsObject().SetScrollWithWorld(false);
            b.GetGraphicsObject().LoadTexture("mainmenubackground");
            b.GetGraphicsObject().SetLayer(0.1f);
            b.GetGraphicsObject().SetGroupName("mainmenu");

            #endregion

            #region Buttons
            // The label names the action the next click will take: while sound is muted it reads
            // "Unmute Audio". The item is cast to UITextbox so its label can be changed.
            int i_mute = optionsmenu.AddMenuItem(ref graphicsMan, "Mute Audio", buttonPos);

            optionsmenu.GetMenuItem(i_mute).SetOnLClickEvent(new UIE_OnLClick(delegate () {
                if (soundMan.IsMuted)
                {
                    soundMan.UnmuteAll();
                    ((UITextbox)optionsmenu.GetMenuItem(i_mute)).SetText("Mute Audio");
                }
                else
                {
                    soundMan.MuteAll();
                    ((UITextbox)optionsmenu.GetMenuItem(i_mute)).SetText("Unmute Audio");
                }
            }));

            float height = optionsmenu.GetMenuItem(i_mute).GetGraphicsObject().GetSpriteFont().MeasureString("M").Y;

            buttonPos.Y += height;

            int i_back = optionsmenu.AddMenuItem(ref graphicsMan, StringResources.back, buttonPos);

            // Returns to whichever menu menuman recorded as last active, so one options menu
            // serves both the main menu and the pause menu.
            optionsmenu.GetMenuItem(i_back).SetOnLClickEvent(new UIE_OnLClick(delegate () { menuman.SetActiveMenu(menuman._last_active_menu); }));
            #endregion

            #region Highlight indicator
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);

            optionsmenu.SetMenuSelectionGraphicsObject(highlightIndicator);
            #endregion

            #region Element layers
            // Defaults to the mainmenu group; the in-game Options button switches the menu, but
            // not these two elements, to gameplay.
            optionsmenu.SetGroupName("mainmenu");

            // The element ids returned here are what options_menu_title_id and
            // options_menu_background_id hold for the in-game Options handler.
            options_menu_title_id = optionsmenu.AddElement(ref logo);
            options_menu_background_id = optionsmenu.AddElement(ref b);
            #endregion

            options_menu_id = menuman.AddMenu(ref optionsmenu);
            optionsmenu.SetActiveMenuItem(0);
        }

        // Adds the UIMenu for how to play
        public void add_how_to_menu()
        {
            // The single Back button sits at Y 620, near the bottom of the 700-pixel window, below
            // the how-to image.
            Vector2 buttonPos = new Vector2(140, 620);
            UIMenu howtomenu = new UIMenu();
            howtomenu.SetMenuFontName("arialFont24");

            #region Background image for how to page
            UImage image = new UImage();

            GraphicsObject g = graphicsMan.GetGraphicsObject(graphicsMan.AddGraphicsObject());
            image.SetGraphicsObject(ref g);

            image.GetGraphicsObject().SetPosition(new Vector2(0, 0));
            image.GetGraphicsObject().SetScrollWithWorld(false);
            image.GetGraphicsObject().LoadTexture("HowToPlay");
            image.GetGraphicsObject().SetLayer(0.1f);
            image.GetGraphicsObject().SetGroupName("mainmenu");
            #endregion

            #region Buttons
            int idButton6 = howtomenu.AddMenuItem(ref graphicsMan, StringResources.back, buttonPos);
            howtomenu.GetMenuItem(idButton6).SetOnLClickEvent(new UIE_OnLClick(delegate () { menuman.DeactivateAllMenus(); menuman.SetActiveMenu(main_menu_id); SetGameState(GameState.mainMenu); }));
            #endregion

            #region Highlight indicator
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);
            #endregion
            howtomenu.AddElement(ref image);

            howtomenu.SetMenuSelectionGraphicsObject(highlightIndicator);
            // Uses the mainmenu group, so the state stays mainMenu while this page is open, and
            // menuman decides which menu is active.
            howtomenu.SetGroupName("mainmenu");

            how_to_menu_id = menuman.AddMenu(ref howtomenu);
            howtomenu.SetActiveMenuItem(0);
        }
        // Adds the UIMenu for the main menu
        public void add_main_menu()
        { 
            Vector2 buttonPos = new Vector2(140, 270);
            UIMenu mainmenu = new UIMenu();
            mainmenu.SetMenuFontName("arialFont24");

            #region Image Objects
            UImage logo = new UImage();

            int logoGObjID = graphicsMan.AddGraphicsObject();
            GraphicsObject logoGObj = graphicsMan.GetGraphicsObject(logoGObjID);
            logo.SetGraphicsObject(ref logoGObj);

            logo.GetGraphicsObject().LoadTexture("title_logo");
            logo.GetGraphicsObject().SetScrollWithWorld(false);
            float posX = WINDOW_WIDTH / 2 - logo.GetGraphicsObject().GetSize().X / 2;
            float posY = (WINDOW_HEIGHT / 2) - logo.GetGraphicsObject().GetSize().Y;
            logo.GetGraphicsObject().SetPosition(new Vector2(posX, posY + 50));

            #region BG for main menu
            UImage b = new UImage();         
            GraphicsObject bg_obj = graphicsMan.GetGraphicsObject(graphicsMan.AddGraphicsObject());
            b.SetGraphicsObject(ref bg_obj);

            // The main menu background sits 200 pixels above the top, compared with 100 for the
            // level-select and options backgrounds.
            b.GetGraphicsObject().SetPosition(new Vector2(0, -200));
            b.GetGraphicsObject().SetScrollWithWorld(false);
            b.GetGraphicsObject().LoadTexture("mainmenubackground");
            b.GetGraphicsObject().SetLayer(0.1f);
            b.GetGraphicsObject().SetGroupName("mainmenu");

            #endregion
            #endregion

            #region Buttons
            int idButton2 = mainmenu.AddMenuItem(ref graphicsMan, StringResources.play, buttonPos);

            float height = mainmenu.GetMenuItem(idButton2).GetGraphicsObject().GetSpriteFont().MeasureString("M").Y;

           // Play always starts level 1 from the starting scroll, whichever level was last played.
           mainmenu.GetMenuItem(idButton2).SetOnLClickEvent(new UIE_OnLClick(delegate () 
               {
                   graphicsMan.SetScroll(new Vector2(0, 1000));
                   level_init(StringResources.LEVEL_01_FILE_NAME, 1); 
                   graphicsMan.doUpdate = true; 
                   shouldUpdate = true; 
                   menuman.DeactivateAllMenus();
                   this.SetGameState(GameState.gameplay);
               }));

            buttonPos.Y += height;
            int idButton3 = mainmenu.AddMenuItem(ref graphicsMan, StringResources.levelSelect, buttonPos);

            mainmenu.GetMenuItem(idButton3).SetOnLClickEvent(new UIE_OnLClick(delegate () 
                { 
                    menuman.DeactivateAllMenus(); 
                    menuman.SetActiveMenu(level_select_menu_id); 
                    SetGameState(GameState.levelSelect); 
                }));

            buttonPos.Y += height;
            int idButton5 = mainmenu.AddMenuItem(ref graphicsMan, StringResources.howtoplay, buttonPos);

            // The how-to page shares the mainmenu group, so the state stays mainMenu and only the
            // active menu changes.
            mainmenu.GetMenuItem(idButton5).SetOnLClickEvent(new UIE_OnLClick(delegate () 
                { 
                    menuman.DeactivateAllMenus(); 
                    menuman.SetActiveMenu(how_to_menu_id); 
                    SetGameState(GameState.mainMenu); 
                }));

            buttonPos.Y += height;
            int idButton4 = mainmenu.AddMenuItem(ref graphicsMan, StringResources.options, buttonPos);

            mainmenu.GetMenuItem(idButton4).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // The options menu is built after this one, so the id is resolved when clicked.
                // The handler unfreezes the world and moves the menu back to the mainmenu group in
                // case the pause menu had moved it.
                if (menuman.GetMenu(options_menu_id) != null)
                {
                    /* From the main menu */
                    graphicsMan.doUpdate = true;
                    shouldUpdate = true;
                    menuman.GetMenu(options_menu_id).SetGroupName("mainmenu");
                    menuman.SetActiveMenu(options_menu_id);
                    SetGameState(GameState.mainMenu);
                }
            }));


            buttonPos.Y += height;
            int idButton6 = mainmenu.AddMenuItem(ref graphicsMan, StringResources.exit, buttonPos);
            // Ends the game through XNA's Game.Exit.
            mainmenu.GetMenuItem(idButton6).SetOnLClickEvent(new UIE_OnLClick(delegate () { this.Exit(); }));
            #endregion

            mainmenu.AddElement(ref logo);
            mainmenu.AddElement(ref b);

            #region Highlight indicator
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);

            mainmenu.SetMenuSelectionGraphicsObject(highlightIndicator);
            #endregion

            mainmenu.SetGroupName("mainmenu");

            main_menu_id = menuman.AddMenu(ref mainmenu);
            mainmenu.SetActiveMenuItem(0);
        }

        // Adds the UIMenu for when you beat a level - functions the same as the level select menu
        public void add_in_win()
        {
            Vector2 buttonPos = new Vector2(140, 200);
            UIMenu inwin = new UIMenu();
            inwin.SetMenuFontName("arialFont24");

            #region Image Objects
            UImage logo = new UImage();

            int logoGObjID = graphicsMan.AddGraphicsObject();
            GraphicsObject logoGObj = graphicsMan.GetGraphicsObject(logoGObjID);
            logo.SetGraphicsObject(ref logoGObj);

            // The "Complete" image is centred horizontally at the top of the screen, above the
            // buttons that start at Y 200.
            logo.GetGraphicsObject().LoadTexture("Complete");
            logo.GetGraphicsObject().SetScrollWithWorld(false);
            float posX = WINDOW_WIDTH / 2 - logo.GetGraphicsObject().GetSize().X / 2;
            float posY = 0;
            logo.GetGraphicsObject().SetPosition(new Vector2(posX, posY));
            #endregion

            #region Buttons
            int idButton1 = inwin.AddMenuItem(ref graphicsMan,"Next Level", buttonPos);
            inwin.GetMenuItem(idButton1).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // The next file name is built from the number with two-digit padding: from level 2
                // it becomes 3 and "level03.ascl". From 5 it becomes 6, which is above MAX_LEVELS,
                // so the main menu opens.
                CURRENT_LEVEL++;
                if(CURRENT_LEVEL > MAX_LEVELS)
                {
                    menuman.SetActiveMenu(main_menu_id);
                    this.SetGameState(GameState.mainMenu);
                }
                else
                {
                    this.reset_game(String.Format("level{0:00}.ascl", CURRENT_LEVEL), CURRENT_LEVEL);
                    menuman.DeactivateAllMenus();
                }
                
            }));
            float height = inwin.GetMenuItem(idButton1).GetGraphicsObject().GetSpriteFont().MeasureString("M").Y;

            buttonPos.Y += height;

            int idButton2 = inwin.AddMenuItem(ref graphicsMan,"Replay", buttonPos);
            inwin.GetMenuItem(idButton2).SetOnLClickEvent(new UIE_OnLClick(delegate ()
            {
                // Replays the same file and number, as the pause menu's Restart does.
                reset_game(CURRENT_LEVEL_FILE, CURRENT_LEVEL);
                menuman.DeactivateAllMenus();
            }));

            buttonPos.Y += height;
            int idButton3 = inwin.AddMenuItem(ref graphicsMan,"Main Menu", buttonPos);
            inwin.GetMenuItem(idButton3).SetOnLClickEvent(new UIE_OnLClick(delegate () 
                { 
                    menuman.SetActiveMenu(main_menu_id); 
                    this.SetGameState(GameState.mainMenu); 
                }));
            #endregion

            #region Highlight indicator
            int highlightIndicatorID = graphicsMan.AddGraphicsObject();
            graphicsMan.GetGraphicsObject(highlightIndicatorID).LoadTexture("btn_test");
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScrollWithWorld(false);
            graphicsMan.GetGraphicsObject(highlightIndicatorID).SetScale(new Vector2(0.7f, 0.7f));

            GraphicsObject highlightIndicator = graphicsMan.GetGraphicsObject(highlightIndicatorID);
            #endregion
            inwin.AddElement(ref logo);

            inwin.SetMenuSelectionGraphicsObject(highlightIndicator);
            // Tagged gameplay so it draws over the frozen level; Update activates it each frame of
            // levelComplete while no other menu is active.
            inwin.SetGroupName("gameplay");

            win_menu_id = menuman.AddMenu(ref inwin);
            inwin.SetActiveMenuItem(0);
        }

        /// <summary>
        /// Builds all six menus in a fixed order and fills in their id fields. True opens the main
        /// menu; false closes every menu, which is how the "-l" start goes straight into play.
        /// </summary>
        public void init_user_interface(bool mainmenu)
        {
            add_main_menu();
            add_how_to_menu();
            add_options_menu();
            add_level_select_menu();
            add_in_win();
            add_in_game_menu();

            if (mainmenu)
                menuman.SetActiveMenu(main_menu_id);
            else
                menuman.DeactivateAllMenus();
        }
    }
}
