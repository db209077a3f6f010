/*
 * Plain data holders: where a platform goes, with its size and a type number; where a powerup
 * goes, with its type; and a set of three callbacks with no parameters, for click, mouse-over and
 * mouse-leave.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XNAGame
{
    public struct PlatformData
    {
        public Vector2 Position;
        public Vector2 Size;
        public int Type;
    }

    public struct PowerupData
    {
        public Vector2 Position;
        public int Type;
    }

    public delegate void UIE_OnLClick();
    public delegate void UIE_OnMouseOver();
    public delegate void UIE_OnMouseLeave();

    /// <summary>
    /// Any of the three handlers may be left null, and this struct never checks that one is set.
    /// </summary>
    public struct UIEvents
    {
        public UIE_OnLClick E_LClick;
        public UIE_OnMouseOver E_MouseOver;
        public UIE_OnMouseLeave E_MouseLeave;
    }
}
