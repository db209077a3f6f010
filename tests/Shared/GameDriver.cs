using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Drives a real Game frame by frame under Xvfb: keys are set through MonoGame's own keyboard state,
/// and private game state is read the way a debugger would.
/// </summary>
static class GameDriver
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static void Hold(params Keys[] keys)
    {
        typeof(Keyboard).GetMethod("SetKeys", Any).Invoke(null, new object[] { new List<Keys>(keys) });
    }

    public static void Frames(Game game, int count)
    {
        for (int i = 0; i < count; i++)
            game.RunOneFrame();
    }

    /// <summary>Holds the key for two frames, then lets it go for two.</summary>
    public static void Press(Game game, Keys key)
    {
        Hold(key);
        Frames(game, 2);
        Hold();
        Frames(game, 2);
    }

    public static bool ExitRequested(Game game)
    {
        object platform = typeof(Game).GetField("Platform", Any).GetValue(game);
        return (int)platform.GetType().GetField("_isExiting", Any).GetValue(platform) > 0;
    }

    public static T Get<T>(object owner, string field)
    {
        return (T)Field(owner, field).GetValue(owner is System.Type ? null : owner);
    }

    public static void Set(object owner, string field, object value)
    {
        Field(owner, field).SetValue(owner is System.Type ? null : owner, value);
    }

    static FieldInfo Field(object owner, string field)
    {
        System.Type type = owner as System.Type ?? owner.GetType();
        return type.GetField(field, Any);
    }
}
