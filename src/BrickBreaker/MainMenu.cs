/*
 * Shows a two-item title menu over a background picture and lets the keyboard move the highlight
 * and pick an item. LoadContent builds the items, Update runs a two-state machine that tracks the
 * highlighted item, and Draw paints each item in its stored colour. A key counts once per press,
 * by comparing the current keyboard state with the one saved at the end of the previous Update.
 * Choosing Play pushes a GamePlay scene, and choosing Exit closes the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace XNAGAME
{
    public class MainMenu : Scene.GameScene
    {
        SpriteBatch spriteBatch;
        Texture2D mySpriteTexture;
        SpriteFont font;

        /// <summary>
        /// Select1 means the first item (Play) is highlighted and Select2 the second (Exit); it
        /// must agree with the colours set in LoadContent.
        /// </summary>
        MenuStateEnum State = MenuStateEnum.Select1;
        List<MenuStruct> menuList = new List<MenuStruct>();
        Color selected = Color.Red;
        Color unselect = Color.Yellow;

        /// <summary>
        /// Starts as the default state, which reports every key up, so a key already held when the
        /// menu first updates counts as a fresh press.
        /// </summary>
        KeyboardState preKeyboardState;

        public MainMenu(Game game)
            : base(game, "MainMenu")
        {

        }

        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(this.GraphicsDevice);
            mySpriteTexture = Game.Content.Load<Texture2D>("face");
            font = Game1.DefaultFont;

            MenuStruct startMenu = new MenuStruct();
            startMenu.Color = selected;
            startMenu.Text = "Play";
            // Half the measured size is subtracted so the text is centred on (400, 250), then
            // rounded up to whole pixels; e.g. a 60 by 30 measure gives (370, 235).
            Vector2 center = font.MeasureString(startMenu.Text) / 2;
            startMenu.Position = new Vector2((float)Math.Ceiling(400 - center.X), (float)Math.Ceiling(250 - center.Y));
            menuList.Add(startMenu);

            startMenu = new MenuStruct();
            startMenu.Color = unselect;
            startMenu.Text = "Exit";
            center = font.MeasureString(startMenu.Text) / 2;
            startMenu.Position = new Vector2((float)Math.Ceiling(400 - center.X), (float)Math.Ceiling(300 - center.Y));
            menuList.Add(startMenu);


            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState curKeyboardState = Keyboard.GetState();

            switch (State)
            {
                case MenuStateEnum.Select1:

                    // With only two items, Up and Down both move the highlight to the other item,
                    // wrapping around.
                    if (oneClick(curKeyboardState, Keys.Up))
                    {
                        selectMenu(menuList[0], menuList[1]);
                        State = MenuStateEnum.Select2;
                    }
                    else if (oneClick(curKeyboardState, Keys.Down))
                    {
                        selectMenu(menuList[0], menuList[1]);
                        State = MenuStateEnum.Select2;
                    }
                    else if (oneClick(curKeyboardState, Keys.Enter))
                    {
                         // The menu stays on the scene stack under the new scene, so
                         // Back("MainMenu") can later return to this same instance with its
                         // current State.
                         Game1.SceneManager.AddScene(new  XNAGAME.Scene.GamePlay(Game));
                    }
                    break;
                case MenuStateEnum.Select2:
                    if (oneClick(curKeyboardState, Keys.Up))
                    {
                        selectMenu(menuList[1], menuList[0]);
                        State = MenuStateEnum.Select1;
                    }
                    else if (oneClick(curKeyboardState, Keys.Down))
                    {
                        selectMenu(menuList[1], menuList[0]);
                        State = MenuStateEnum.Select1;
                    }
                    else if (oneClick(curKeyboardState, Keys.Enter))
                    {
                        this.Game.Exit();
                    }
                    break;

            }
            // Saved after the switch so that the next frame's oneClick compares against this
            // frame.
            preKeyboardState = curKeyboardState;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            this.Sprite.Begin();

            Rectangle r_source = new Rectangle(0, 0, 800, 500);
            // The background is drawn first, stretched to an 800 by 500 rectangle, so the menu
            // text lands on top of it.
            this.Sprite.Draw(mySpriteTexture, r_source, Color.White);

            foreach (MenuStruct menu in menuList)
            {
                this.Sprite.DrawString(font, menu.Text, menu.Position, menu.Color);
            }
            this.Sprite.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// This works because MenuStruct is a class: the arguments are the same objects held in
        /// menuList, so the new colours show in the next Draw.
        /// </summary>
        private void selectMenu(MenuStruct from, MenuStruct to)
        {
            from.Color = unselect;
            to.Color = selected;
        }

        private bool oneClick(KeyboardState nowKeyboardState, Keys key)
        {
            return preKeyboardState.IsKeyUp(key) && nowKeyboardState.IsKeyDown(key);
        }

        private class MenuStruct
        {
            public string Text;
            public Vector2 Position;
            public Color Color;
        }

        private enum MenuStateEnum
        {
            Select1,
            Select2,
        }
    }
}
