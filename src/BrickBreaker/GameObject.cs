using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNAGAME
{
    /// <summary>
    /// Plain sprite state for the background, ball, bar and blocks; GamePlay moves and collides
    /// these itself.
    /// </summary>
    class GameObject
    {
        // Sprite's texture image (single image, no animation yet... follow book)
        public Texture2D sprite;

        // Sprite's current position (top left corner) in the Cartesian plane.
        // X is the increment to the right and Y is the increment going downwards
        public Vector2 position;

        // Sprite's current rotation in radians.  This value is in accumulated, so you must
        // prevent the value to go beyond 2*PI, which brings you back to 0
        public float rotation;

        // Origin of rotation and scale, by default it will be the center on the sprite image
        // Center of the sprite in relation to its position (width/2, height/2)
        public Vector2 center;

        // Sprite's current velocity (how many pixels to move the sprite in each update)
        // The velocity determines the direction in which the sprite is moving, for example:
        //
        //  Moving up:      velocity = new Vector2(0,-1);
        //  Moving down:    velocity = new Vector2(0,1);
        //  Moving right:   velocity = new Vector2(1,0);
        //  Moving left:    velocity = new Vector2(-1,0);
        //  Moving toward the right upper corner (diagonally): velocity = new Vector2(1,-1);
        //
        // Notice that it's also possible to specify how many pixels to move the sprite in each
        // iteration, by multiplying the Vector2 object by a constant, for example:
        //
        //  Moving to the left 3 pixels:    velocity = new Vector2(-3,0);
        //  Moving to the right 5 pixels:    velocity = new Vector2(5,0);
        //
        public Vector2 velocity;

        // Flag to determine if the sprite is alive or dead.
        //
        // XNA does not automatically remove the image from the game screen, so we so it
        // manually allow with this flag.  If the it's alive, display it, update it, and poll
        // for input.  If it's dead, skip these operations.
        public bool alive;

        // Constructor for the GameObject class
        public GameObject(Texture2D loadedTexture)
        {
            // By default, do not rotate at all
            rotation = 0.0f;

            // By default, the position is the origin position and not movement at all! (even if it's alive)
            position = Vector2.Zero;

            // Set the image to the object that was created and is passed to the constructor as a parameter
            sprite = loadedTexture;

            // The default rotation's vector is the center of the image
            center = new Vector2(sprite.Width / 2, sprite.Height / 2);

            // Not moving
            velocity = Vector2.Zero;

            // Object is dead by default
            alive = false;
        }

    }
}
