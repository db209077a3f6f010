/*
 * Drives a brick-breaker game through real frames and key presses to check its scenes: the main
 * menu, the round, and the win and game-over screens. Each test builds its own Game1 and advances
 * it with RunOneFrame or the driver's frame and key helpers. It reads or sets the private state of
 * the round, ball, bar and blocks by name, first to set up a situation and then to check the
 * result. Scene looks up the active scene among the game's components, so every check assumes
 * exactly one GameScene is present at a time.
 */
using System;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XNAGAME;
using XNAGAME.Scene;

// MonoGame runs one Game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BrickBreakerTests
{
    /// <summary>
    /// Single throws if there are no GameScene components or more than one, so a scene change that
    /// leaves two scenes, or none, fails the test at once.
    /// </summary>
    static GameScene Scene(Game1 game)
    {
        return game.Components.OfType<GameScene>().Single();
    }

    /// <summary>Starts a game and a round from the menu, and unpauses it.</summary>
    static GamePlay StartRound(Game1 game)
    {
        // The first frame builds the main menu, and Enter on its first item pushes a round. A
        // round starts paused, so the Down press is what lets the ball move.
        game.RunOneFrame();
        GameDriver.Press(game, Keys.Enter);
        GamePlay round = (GamePlay)Scene(game);
        GameDriver.Press(game, Keys.Down);
        return round;
    }

    /// <summary>
    /// blocks is read as a two-dimensional Array, so GetValue takes the row and then the column;
    /// indices outside its bounds throw.
    /// </summary>
    static object BlockAt(GamePlay round, int row, int column)
    {
        return GameDriver.Get<Array>(round, "blocks").GetValue(row, column);
    }

    /// <summary>Puts the ball just inside the bottom of a block, moving up.</summary>
    static void AimAtBlock(GamePlay round, object block)
    {
        // The fields are set in place on the same ball and block objects the round holds, so the
        // round's next Update sees them. Callers run two frames after this.
        object ball = GameDriver.Get<object>(round, "ball");
        Vector2 blockPos = GameDriver.Get<Vector2>(block, "position");
        GameDriver.Set(ball, "position", blockPos + new Vector2(20, 28));
        GameDriver.Set(ball, "velocity", new Vector2(5, -5));
    }

    /// <summary>On an end screen, Enter returns to the main menu and Escape quits.</summary>
    static void PressOnEndScreen(Game1 game, Keys key)
    {
        GameDriver.Press(game, key);
        // The game must request exit exactly when Escape was pressed. After Enter it must not, and
        // the main menu must be the scene again.
        Assert.Equal(key == Keys.Escape, GameDriver.ExitRequested(game));
        if (key == Keys.Enter)
            Assert.IsType<MainMenu>(Scene(game));
    }

    [Fact]
    public void StartOpensTheMenuAndEnterOnPlayStartsARound()
    {
        using (Game1 game = new Game1())
        {
            game.RunOneFrame();
            // The first frame must already have set up an 800 by 480 back buffer.
            Assert.Equal(new Rectangle(0, 0, 800, 480), game.GraphicsDevice.Viewport.Bounds);
            Assert.IsType<MainMenu>(Scene(game));

            GameDriver.Press(game, Keys.Enter);
            Assert.IsType<GamePlay>(Scene(game));

            // Removing scenes goes back down the stack; with none left the game quits.
            Game1.SceneManager.RemoveScene();
            Assert.IsType<MainMenu>(Scene(game));
            Game1.SceneManager.RemoveScene();
            // The quit is only seen once a frame runs with the scene stack empty, so RunOneFrame
            // comes before the check.
            game.RunOneFrame();
            Assert.True(GameDriver.ExitRequested(game));
        }
    }

    [Fact]
    public void DownMovesTheHighlightToExitAndEnterQuits()
    {
        using (Game1 game = new Game1())
        {
            game.RunOneFrame();
            MainMenu menu = (MainMenu)Scene(game);
            // With two items, Down moves the highlight from Play to Exit. The highlighted item
            // turns red and the other stays yellow.
            GameDriver.Press(game, Keys.Down);
            IList items = GameDriver.Get<IList>(menu, "menuList");
            Assert.Equal(Color.Yellow, GameDriver.Get<Color>(items[0], "Color"));
            Assert.Equal(Color.Red, GameDriver.Get<Color>(items[1], "Color"));

            GameDriver.Press(game, Keys.Enter);
            Assert.True(GameDriver.ExitRequested(game));
        }
    }

    [Fact]
    public void RoundStartsPausedDownTogglesItAndABlockBreaksOnceForOnePoint()
    {
        using (Game1 game = new Game1())
        {
            game.RunOneFrame();
            GameDriver.Press(game, Keys.Enter);
            GamePlay round = (GamePlay)Scene(game);
            object ball = GameDriver.Get<object>(round, "ball");
            Vector2 start = GameDriver.Get<Vector2>(ball, "position");
            // Three frames with no input must leave the paused ball where it started.
            GameDriver.Frames(game, 3);
            Assert.True(GameDriver.Get<bool>(round, "paused"));
            Assert.Equal(start, GameDriver.Get<Vector2>(ball, "position"));

            GameDriver.Press(game, Keys.Down);
            Assert.False(GameDriver.Get<bool>(round, "paused"));
            Assert.NotEqual(start, GameDriver.Get<Vector2>(ball, "position"));

            // Block (3, 0) is hit from below. One point, and a vertical speed that turns downward,
            // show that the hit both scores and reverses the ball.
            object block = BlockAt(round, 3, 0);
            AimAtBlock(round, block);
            GameDriver.Frames(game, 2);
            Assert.False(GameDriver.Get<bool>(block, "alive"));
            Assert.Equal(1, GameDriver.Get<int>(round, "score"));
            Assert.True(GameDriver.Get<Vector2>(ball, "velocity").Y > 0);
        }
    }

    [Fact]
    public void KeysMoveTheBarWithinTheScreenAndItSteersTheBall()
    {
        using (Game1 game = new Game1())
        {
            GamePlay round = StartRound(game);
            object bar = GameDriver.Get<object>(round, "bar");
            object ball = GameDriver.Get<object>(round, "ball");
            float x = GameDriver.Get<Vector2>(bar, "position").X;
            // Two frames of Right move the bar 10 pixels, 5 per frame. Hold with no keys releases
            // everything so later frames are not steered.
            GameDriver.Hold(Keys.Right);
            GameDriver.Frames(game, 2);
            Assert.Equal(x + 10, GameDriver.Get<Vector2>(bar, "position").X);
            // From x = 3, two frames of Left at 5 per frame would reach -7. Ending at 0 shows the
            // bar stops at the left edge.
            GameDriver.Set(bar, "position", new Vector2(3, 460));
            GameDriver.Hold(Keys.Left);
            GameDriver.Frames(game, 2);
            Assert.Equal(0, GameDriver.Get<Vector2>(bar, "position").X);
            GameDriver.Hold();

            // Falling onto the bar 50 pixels right of its centre: the bounce goes up, pushed right.
            GameDriver.Set(ball, "position", new Vector2(100, 442));
            GameDriver.Set(ball, "velocity", new Vector2(0, 5));
            game.RunOneFrame();
            // The incoming (0, 5) becomes (5, -5): the vertical speed flips, and the offset from
            // the bar's centre adds 5 to the horizontal speed.
            Assert.Equal(new Vector2(5, -5), GameDriver.Get<Vector2>(ball, "velocity"));
        }
    }

    [Theory]
    [InlineData(Keys.Enter)]
    [InlineData(Keys.Escape)]
    public void BreakingTheLastBlockShowsTheWinScreen(Keys key)
    {
        using (Game1 game = new Game1())
        {
            GamePlay round = StartRound(game);
            // A score of 19 leaves this one hit as the round's last point, so breaking block (0,
            // 4) must switch the scene to GameAgain.
            GameDriver.Set(round, "score", 19);
            AimAtBlock(round, BlockAt(round, 0, 4));
            GameDriver.Frames(game, 2);
            Assert.IsType<GameAgain>(Scene(game));

            PressOnEndScreen(game, key);
        }
    }

    [Theory]
    [InlineData(Keys.Enter)]
    [InlineData(Keys.Escape)]
    public void MissingTheBarShowsGameOver(Keys key)
    {
        using (Game1 game = new Game1())
        {
            GamePlay round = StartRound(game);
            object ball = GameDriver.Get<object>(round, "ball");
            // The ball is placed away from the bar and falling, so it misses. Two frames are
            // enough for the round to switch to GameOver.
            GameDriver.Set(ball, "position", new Vector2(700, 436));
            GameDriver.Set(ball, "velocity", new Vector2(0, 5));
            GameDriver.Frames(game, 2);
            Assert.IsType<GameOver>(Scene(game));

            PressOnEndScreen(game, key);
        }
    }
}
