using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
namespace XNAGAME.Scene
{
    /// <summary>
    /// Keeps the scenes on a stack and keeps only the current scene in Game.Components, so only
    /// that scene is updated and drawn. AddScene pushes a scene, RemoveScene pops one, and Back
    /// pops down to a named scene; each one swaps the component list to match. When the stack is
    /// empty, Update ends the game.
    /// </summary>
    public class GameSceneManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private Stack<GameScene> SceneStack = new Stack<GameScene>();
        public SpriteBatch Sprite;
        private GameScene NowGameScene;

        public GameSceneManager(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (SceneStack.Count == 0)
            {
                Game.Exit();
            }
            base.Update(gameTime);
        }

        public void AddScene(GameScene scene)
        {
            // Set before the scene runs, since the menu and end screens draw with this shared
            // batch.
            scene.Sprite = Sprite;
            SceneStack.Push(scene);
            scene.Initialize();
            this.Game.Components.Add(scene);
            this.Game.Components.Remove(NowGameScene);
            NowGameScene = scene;
        }

        public void RemoveScene()
        {
            // The popped scene is removed from Components; with no scene left below it, Update
            // quits the game.
            this.Game.Components.Remove(SceneStack.Pop());
            // Pop throws on an empty stack, so RemoveScene must not be called once no scene is
            // left.
            if (SceneStack.Count == 0) return;
            NowGameScene = SceneStack.Peek();
            this.Game.Components.Add(NowGameScene);
        }

        public void Back(string name)
        {

            // If no scene has the given name, every scene is popped and the next Update ends the
            // game.
            while (SceneStack.Count > 0)
            {
                if (SceneStack.Peek().Name.Equals(name))

                {
                    this.Game.Components.Remove(NowGameScene);
                    NowGameScene = SceneStack.Peek();
                    this.Game.Components.Add(NowGameScene);
                    break;
                }
                else SceneStack.Pop();
            }

        }

    }

}
