/*
 * Interface with two calls, one to pause the game and one to resume it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XNAGame
{
    public interface GameControl
    {
        void PauseGame();
        void ResumeGame();
    }
}
