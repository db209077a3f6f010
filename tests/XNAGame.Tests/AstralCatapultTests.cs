/*
 * Plays the Astral Catapult game through its menus, levels, ball physics, power-ups, sounds and
 * level files, using real frames, key presses and mouse positions. Before building a new Game1,
 * Start resets the static state left by the previous test: the texture cache, the power-up seen
 * flags, the popups and MonoGame's sound state. It then runs two frames, so every test begins on
 * the main menu with nothing hovered. The static properties read Game1's static managers and ball
 * by name, so they always see the game started last. Choose relies on a menu stopping at its top
 * item, which six Up presses reach before it steps down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XNAGame;

// MonoGame runs one Game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AstralCatapultTests : IDisposable
{
    /// <summary>
    /// Dispose releases this game. It stays null if a test never calls Start.
    /// </summary>
    Game1 game;

    /// <summary>
    /// Starts the game as Program.Main does. The texture cache, the popups and the "seen" flags of
    /// the power-ups are static, so they are cleared from the previous test's game first.
    /// </summary>
    Game1 Start(params string[] args)
    {
        GameDriver.Set(typeof(GraphicsObject), "textureList", null);
        // The new array has one false entry per entry of PowerupData, so every power-up counts as
        // unseen and its popup will show again.
        GameDriver.Set(typeof(Powerup), "viewedPowerups", new bool[Powerup.PowerupData.Length]);
        Popups.DisableAll();
        ResetSound();
        // Program.game is set as well because Collect and power-up collection reach the game
        // through it.
        game = Program.game = new Game1(args);
        game.RunOneFrame();
        // Away from the menu items, so that it hovers none of them.
        Mouse.SetPosition(470, 690);
        // A second frame lets the menu take in the moved mouse before any test input.
        game.RunOneFrame();
        return game;
    }

    /// <summary>
    /// MonoGame leaves its sound system marked as started when a game is disposed; marking it
    /// stopped lets the next game start it again.
    /// </summary>
    public static void ResetSound()
    {
        // SetValue needs a value of the field's own enum type, so Enum.ToObject builds it from 0
        // rather than passing a plain int.
        System.Reflection.FieldInfo state = typeof(SoundEffect).GetField("_systemState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        state.SetValue(null, Enum.ToObject(state.FieldType, 0));
    }

    public void Dispose()
    {
        // game is null when Start was never called, so the null-conditional skips disposal.
        game?.Dispose();
    }

    static UIPopupManager Popups { get { return GameDriver.Get<UIPopupManager>(typeof(Game1), "popman"); } }
    static UIMenuManager Menus { get { return GameDriver.Get<UIMenuManager>(typeof(Game1), "menuman"); } }
    static Ball TheBall { get { return GameDriver.Get<Ball>(typeof(Game1), "ball"); } }
    static GraphicsManager Graphics { get { return GameDriver.Get<GraphicsManager>(typeof(Game1), "graphicsMan"); } }
    static SoundManager Sounds { get { return GameDriver.Get<SoundManager>(typeof(Game1), "soundMan"); } }
    static int Level { get { return GameDriver.Get<int>(typeof(Game1), "CURRENT_LEVEL"); } }
    /// <summary>
    /// Reads the game's instance field that holds a menu's id, which is compared with
    /// GetActiveMenu.
    /// </summary>
    int MenuId(string name) { return GameDriver.Get<int>(game, name); }
    /// <summary>
    /// GetActiveMenu returns -1 during play, so this is only used while a menu is showing.
    /// </summary>
    UIMenu ActiveMenu { get { return Menus.GetMenu(Menus.GetActiveMenu()); } }

    /// <summary>
    /// The cast assumes the item is a UITextbox. A plain button, like the one added in the menu
    /// test, would throw InvalidCastException here.
    /// </summary>
    static string Label(UIMenu menu, int item) { return ((UITextbox)menu.GetMenuItem(item)).GetText(); }

    /// <summary>Moves the highlight to the given item from the top of the active menu and presses Enter.</summary>
    void Choose(int item)
    {
        // Six Up presses are more than the five items of the longest menu used here, so the
        // highlight always starts from item 0 before stepping down item times.
        for (int i = 0; i < 6; i++)
            GameDriver.Press(game, Keys.Up);
        for (int i = 0; i < item; i++)
            GameDriver.Press(game, Keys.Down);
        GameDriver.Press(game, Keys.Enter);
    }

    [Fact]
    public void StartOpensTheMainMenuWithLevelOneBehindIt()
    {
        Start();
        // Confirms Mouse.SetPosition took effect, since the hover checks depend on the pointer
        // being away from the items.
        Assert.Equal(new Point(470, 690), Mouse.GetState().Position);
        Assert.Equal("Astral Catapult", game.Window.Title);
        // The window is portrait: 480 wide and 700 tall.
        Assert.Equal(new Rectangle(0, 0, 480, 700), game.GraphicsDevice.Viewport.Bounds);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());
        Assert.Equal(new[] { "Play", "Level Select", "How to Play", "Options", "Exit" }, Enumerable.Range(0, 5).Select(i => Label(ActiveMenu, i)));
        Assert.Equal(Game1.GameState.mainMenu, Game1.currentGameState);
        // Level one is already loaded behind the main menu before Play is chosen.
        Assert.Equal(1, Level);

        for (int i = 0; i < 6; i++)
            GameDriver.Press(game, Keys.Up);
        Assert.Equal(0, ActiveMenu.active_menu_item);
        GameDriver.Press(game, Keys.Down);
        Assert.Equal(1, ActiveMenu.active_menu_item);
    }

    /// <summary>
    /// The menu keeps one item chosen when the mouse takes over from the keys, and its keys and
    /// mouse survive a removed item, a plain button and a clear.
    /// </summary>
    [Fact]
    public void MenuKeysAndMouseSurviveRemovedItemsButtonsAndAClear()
    {
        Start();
        UIMenu menu = ActiveMenu;
        for (int i = 0; i < 6; i++)
            GameDriver.Press(game, Keys.Up);
        GameDriver.Press(game, Keys.Down);
        int left = 0;
        // This counter shows that item 1, highlighted by the keys, gets exactly one leave event
        // when the mouse moves onto another item.
        menu.GetMenuItem(1).SetOnMouseLeaveEvent(() => left++);
        // 10 right and 5 down from item 3's top-left corner puts the pointer inside that item.
        Vector2 over = menu.GetMenuItem(3).GetPosition() + new Vector2(10, 5);
        Mouse.SetPosition((int)over.X, (int)over.Y);
        game.RunOneFrame();
        Assert.Equal(3, menu.active_menu_item);
        Assert.Equal(1, left);
        // The pointer moves away again so hover does not override the key presses that follow.
        Mouse.SetPosition(470, 690);

        GraphicsManager graphics = Graphics;
        // The added button has a fresh graphics object and no text. It must not break key
        // navigation over the textboxes.
        UIButton button = new UIButton();
        GraphicsObject look = graphics.GetGraphicsObject(graphics.AddGraphicsObject());
        button.SetGraphicsObject(ref look);
        menu.AddElement(ref button);
        // Removing item 2 shifts the later items down. The highlight starts on item 3, so Up, Up
        // and Down must then land on 1.
        menu.RemoveMenuItem(2);
        GameDriver.Press(game, Keys.Up);
        GameDriver.Press(game, Keys.Up);
        GameDriver.Press(game, Keys.Down);
        Assert.Equal(1, menu.active_menu_item);

        // After Clear, the two new items must respond to the keys, with two Downs leaving the
        // highlight on Second.
        menu.Clear();
        menu.AddMenuItem(ref graphics, "First", new Vector2(140, 270));
        menu.AddMenuItem(ref graphics, "Second", new Vector2(140, 310));
        GameDriver.Press(game, Keys.Down);
        GameDriver.Press(game, Keys.Down);
        Assert.Equal("Second", Label(menu, menu.active_menu_item));
    }

    [Fact]
    public void APageLeavesTheElementTheMouseMovedOffAndRemovingItStopsItsInput()
    {
        Start();
        GraphicsManager graphics = Graphics;
        UIPage page = new UIPage();
        int[] left = new int[2];
        for (int i = 0; i < 2; i++)
        {
            // A copy of the loop variable gives each lambda its own index; capturing i in the
            // lambdas would make both count into left[2].
            int which = i;
            UIElement element = new UIButton();
            GraphicsObject look = graphics.GetGraphicsObject(graphics.AddGraphicsObject());
            look.LoadTexture("btn_test");
            element.SetGraphicsObject(ref look);
            ((UIButton)element).SetSize(new Vector2(50, 50));
            // The 50 by 50 buttons sit at (100, 100) and (200, 100). The pointer at (225, 125) is
            // inside the second, and (125, 125) is inside the first, so the move makes only the
            // second one leave.
            element.SetPosition(new Vector2(100 + 100 * i, 100));
            element.SetOnMouseLeaveEvent(() => left[which]++);
            page.AddUIElement(ref element);
        }
        UIManager pages = GameDriver.Get<UIManager>(typeof(Game1), "uiman");
        int id = pages.AddPage(ref page);
        pages.SetActivePage(id);
        Mouse.SetPosition(225, 125);
        game.RunOneFrame();
        Mouse.SetPosition(125, 125);
        game.RunOneFrame();
        Assert.Equal(new[] { 0, 1 }, left);

        pages.RemovePage(id);
        game.RunOneFrame();
        // Once the active page is removed and a frame runs, no page is active, which is -1, and
        // its elements get no more input.
        Assert.Equal(-1, pages.active_page);
    }

    /// <summary>
    /// A single frame of 1/60 s, used where collision checks are called directly rather than
    /// through the game loop.
    /// </summary>
    static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

    /// <summary>
    /// True while the ball rests, waiting to be launched.
    /// </summary>
    static bool Stopped { get { return GameDriver.Get<bool>(TheBall, "_stopped"); } }

    static SoundState SoundOf(string field)
    {
        // The ball keeps its sound ids in fields, and the named field selects which sound object's
        // state to read.
        return Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, field)).vstate();
    }

    /// <summary>Starts level 1 from the main menu's Play.</summary>
    void Play()
    {
        Start();
        Choose(0);
    }

    [Fact]
    public void PlayStartsLevelOneWithTheBallWaitingAndALaunchFlies()
    {
        Play();
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
        Assert.Equal(-1, Menus.GetActiveMenu());
        // The spawn's top-left corner is (116, -448), and adding the radius of 24 gives the centre
        // (140, -424). Five frames must leave a waiting ball there.
        Assert.Equal(new Vector2(116 + 24, -448 + 24), TheBall.GetPositionCentered());
        GameDriver.Frames(game, 5);
        Assert.Equal(new Vector2(140, -424), TheBall.GetPositionCentered());

        // Let go where the drag began: a launch at zero power, and the ball settles again.
        GameDriver.Set(TheBall, "_mouseDown", true);
        GameDriver.Set(TheBall, "_mouseStartClick", Mouse.GetState().Position.ToVector2());
        // One -1 per aimPredCount entry, the same length as the ball's own array for its aim
        // markers.
        GameDriver.Set(TheBall, "_gObjClick", Enumerable.Repeat(-1, BallProperties.aimPredCount).ToArray());
        GameDriver.Frames(game, 10);
        Assert.True(Stopped);
        // A launch at zero power only drops the ball and lets it settle. It ends stopped, with its
        // centre still at x = 140.
        Assert.Equal(140, TheBall.GetPositionCentered().X);

        // Up and to the left: the left edge turns it back and gravity slows its rise.
        TheBall.LaunchBall(new Vector2(-600, -300));
        GameDriver.Frames(game, 20);
        Assert.True(TheBall.GetVelocity().X > 0);
        Assert.True(TheBall.GetVelocity().Y > -300);

        // High up the window, the view scrolls to follow it.
        float scroll = Graphics.GetScroll().Y;
        // Moving the ball to y = -900 must raise the scroll's Y within one frame.
        TheBall.SetPos(new Vector2(240, -900));
        game.RunOneFrame();
        Assert.True(Graphics.GetScroll().Y > scroll);
    }

    [Fact]
    public void LevelOneIsWonByALaunchAndNextLevelWalksThroughAllFive()
    {
        Play();
        // From the spawn, this velocity reaches level one's goal within 200 frames. The loop stops
        // as soon as the state changes.
        TheBall.LaunchBall(new Vector2(150, -521));
        for (int i = 0; i < 200 && Game1.currentGameState != Game1.GameState.levelComplete; i++)
            game.RunOneFrame();
        Assert.Equal(Game1.GameState.levelComplete, Game1.currentGameState);
        // The win menu appears one frame after the state becomes levelComplete.
        game.RunOneFrame();
        Assert.Equal(MenuId("win_menu_id"), Menus.GetActiveMenu());
        Assert.Equal(new[] { "Next Level", "Replay", "Main Menu" }, Enumerable.Range(0, 3).Select(i => Label(ActiveMenu, i)));

        // On each pass, Next Level loads levels 2 to 5 in turn. win() then ends each level without
        // a flight, so the next frame shows the win menu again.
        for (int level = 2; level <= 5; level++)
        {
            Choose(0);
            Assert.Equal(level, Level);
            Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
            Assert.True(Stopped);
            TheBall.win();
            game.RunOneFrame();
        }
        // Next Level after level 5 returns to the main menu instead of loading another level.
        Choose(0);
        Assert.Equal(Game1.GameState.mainMenu, Game1.currentGameState);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());
    }

    [Fact]
    public void ReplayRestartsTheLevelAndMainMenuLeavesIt()
    {
        Play();
        TheBall.win();
        game.RunOneFrame();
        Choose(1);
        Assert.Equal(1, Level);
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
        // Replay reloads level 1 and puts the ball back at its spawn.
        Assert.Equal(TheBall.SpawnPosition, TheBall.GetPosition());

        TheBall.win();
        game.RunOneFrame();
        Choose(2);
        Assert.Equal(Game1.GameState.mainMenu, Game1.currentGameState);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());
    }

    [Fact]
    public void LevelSelectStartsTheChosenLevelAndBackReturns()
    {
        Start();
        Choose(1);
        Assert.Equal(MenuId("level_select_menu_id"), Menus.GetActiveMenu());
        Assert.Equal(Game1.GameState.levelSelect, Game1.currentGameState);
        // Item 5 of level select is Back. Items 0 to 4 start levels 1 to 5, as the later Choose(4)
        // starting level 5 shows.
        Choose(5);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());

        Choose(1);
        Choose(4);
        Assert.Equal(5, Level);
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
        Assert.Equal(-1, Menus.GetActiveMenu());
    }

    [Fact]
    public void HowToPlayShowsItsPageAndBackReturns()
    {
        Start();
        Choose(2);
        UIMenu howTo = Menus.GetMenu(MenuId("how_to_menu_id"));
        Assert.Same(howTo, ActiveMenu);
        // The how-to page's second item is active only while that menu is showing. Back turns it
        // off.
        Assert.True(howTo.GetMenuItem(1).GetActive());
        Choose(0);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());
        Assert.False(howTo.GetMenuItem(1).GetActive());
    }

    [Fact]
    public void OptionsMutesAndUnmutesEverySoundAndBackReturnsToItsMenu()
    {
        Start();
        Choose(3);
        UIMenu options = ActiveMenu;
        Assert.Equal(MenuId("options_menu_id"), Menus.GetActiveMenu());
        // Options opens with its first item highlighted, so Enter alone toggles muting, and that
        // item's label changes to Unmute Audio.
        GameDriver.Press(game, Keys.Enter);
        Assert.True(Sounds.IsMuted);
        Assert.Equal("Unmute Audio", Label(options, 0));
        Assert.Equal(0f, Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, "ballcollsion_hit")).vget_volume());
        // Turning on looping must not bring back the muted sound's volume.
        Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, "ballcollsion_hit")).vloop(true);
        Assert.Equal(0f, Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, "ballcollsion_hit")).vget_volume());

        Choose(1);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());

        // Restarting the level keeps the sounds muted.
        Choose(0);
        // Escape opens the pause menu, and Choose(2) restarts the level, building the ball and its
        // sounds again. A countdown_tick volume of 0 shows the mute carries over.
        GameDriver.Press(game, Keys.Escape);
        Choose(2);
        Assert.Equal(0f, Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, "countdown_tick")).vget_volume());

        // From the pause menu, Options shows over the paused game and Back returns to the pause menu.
        GameDriver.Press(game, Keys.Escape);
        Choose(3);
        Assert.Same(options, ActiveMenu);
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
        Choose(0);
        Assert.False(Sounds.IsMuted);
        Assert.Equal("Mute Audio", Label(options, 0));
        Assert.Equal(1f, Sounds.GetSoundObject(GameDriver.Get<int>(TheBall, "countdown_tick")).vget_volume());
        Choose(1);
        Assert.Equal(MenuId("in_game_menu_id"), Menus.GetActiveMenu());
    }

    [Fact]
    public void EscapePausesAndThePauseMenuContinuesReturnsRestartsAndQuits()
    {
        Play();
        TheBall.LaunchBall(new Vector2(0, -300));
        GameDriver.Frames(game, 5);
        // Escape during a flight opens the pause menu, and five more frames must not move the
        // ball.
        GameDriver.Press(game, Keys.Escape);
        Assert.Equal(MenuId("in_game_menu_id"), Menus.GetActiveMenu());
        Assert.Equal(new[] { "Continue", "Back to Checkpoint", "Restart", "Options", "Quit" }, Enumerable.Range(0, 5).Select(i => Label(ActiveMenu, i)));
        Vector2 paused = TheBall.GetPosition();
        GameDriver.Frames(game, 5);
        Assert.Equal(paused, TheBall.GetPosition());

        Choose(0);
        Assert.Equal(-1, Menus.GetActiveMenu());
        GameDriver.Frames(game, 2);
        Assert.NotEqual(paused, TheBall.GetPosition());

        GameDriver.Press(game, Keys.Escape);
        // Back to Checkpoint puts the ball at its SpawnPosition and stops it. Landing on a saving
        // platform is what moves that position.
        Choose(1);
        Assert.Equal(TheBall.SpawnPosition, TheBall.GetPosition());
        Assert.True(Stopped);

        TheBall.LaunchBall(new Vector2(0, -300));
        GameDriver.Frames(game, 5);
        GameDriver.Press(game, Keys.Escape);
        Choose(2);
        Assert.Equal(TheBall.SpawnPosition, TheBall.GetPosition());
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);

        GameDriver.Press(game, Keys.Escape);
        Choose(4);
        Assert.Equal(Game1.GameState.mainMenu, Game1.currentGameState);
        Assert.Equal(MenuId("main_menu_id"), Menus.GetActiveMenu());
    }

    [Fact]
    public void CommandLineStartsStraightInTheLevelsPlay()
    {
        // The -l argument with a level file skips the menu and loads level 3, which has six
        // platforms. Its spawn's top-left corner (216, -448) gives the centre (240, -424).
        Start("-l", "level03.ascl");
        Assert.Equal(Game1.GameState.gameplay, Game1.currentGameState);
        Assert.Equal(-1, Menus.GetActiveMenu());
        Assert.Equal(6, GameDriver.Get<Platform[]>(typeof(Game1), "platformArray").Length);
        Assert.Equal(new Vector2(216 + 24, -448 + 24), TheBall.GetPositionCentered());
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Start();
        Choose(4);
        Assert.True(GameDriver.ExitRequested(game));
    }

    [Fact]
    public void EachOfTheEightSoundsIsLoadedOnceAndPlays()
    {
        Play();
        // These are the ball's field names as they stand, including the spelling ballcollsion and
        // the one that differs, ballcollision_win.
        string[] sounds = { "ballcollsion_hit", "ballcollsion_sticky", "ballcollsion_powerup", "ballcollsion_gameover",
                            "ballcollsion_spikes", "ballcollsion_lava", "ballcollision_win", "countdown_tick" };
        int[] ids = sounds.Select(s => GameDriver.Get<int>(TheBall, s)).ToArray();
        // Eight distinct ids mean each sound has its own sound object.
        Assert.Equal(8, ids.Distinct().Count());
        foreach (int id in ids)
        {
            Sounds.GetSoundObject(id).vplay();
            Assert.Equal(SoundState.Playing, Sounds.GetSoundObject(id).vstate());
        }

        // Restart builds the ball again with the same sounds.
        GameDriver.Press(game, Keys.Escape);
        Choose(2);
        // The restarted ball holds the same ids, and no sound object exists past the highest one,
        // so the restart did not load the sounds a second time.
        Assert.Equal(ids, sounds.Select(s => GameDriver.Get<int>(TheBall, s)));
        Assert.Null(Sounds.GetSoundObject(ids.Max() + 1));
    }

    [Fact]
    public void LevelFilesReadBackWhatIsSavedAndRefuseMissingOrMalformedOnes()
    {
        LevelData? level;
        // Round trip: read level01, save it to a temporary file, read that back, and compare the
        // spawn, platforms and power-ups.
        Assert.True(LevelData.ReadFromFile("level01.ascl", out level));
        LevelData saved = level.Value;
        string path = System.IO.Path.GetTempFileName();
        Assert.True(LevelData.SaveToFile(path, ref saved));
        Assert.True(LevelData.ReadFromFile(path, out level));
        Assert.Equal(saved.SpawnPoint, level.Value.SpawnPoint);
        Assert.Equal(saved.Platforms, level.Value.Platforms);
        Assert.Equal(saved.Powerups, level.Value.Powerups);

        // Truncated XML must make ReadFromFile return false and leave level null. A file deleted
        // afterwards must also return false.
        System.IO.File.WriteAllText(path, "<LevelData><Platforms>");
        Assert.False(LevelData.ReadFromFile(path, out level));
        Assert.Null(level);
        System.IO.File.Delete(path);
        Assert.False(LevelData.ReadFromFile(path, out level));
    }

    /// <summary>
    /// Sends the flying ball at a platform of the given kind (200,-300 to 280,-276) from 2 pixels
    /// away and runs one collision check.
    /// </summary>
    static void HitPlatform(int type, Vector2 ballCentre, Vector2 velocity)
    {
        GraphicsManager graphics = Graphics;
        Platform platform = new Platform();
        platform.Init(new Vector2(200, -300), new Vector2(80, 24), type, ref graphics);
        // LaunchBall puts the ball in flight first. SetPos then places it, and one collision check
        // runs with only this platform and the single Frame.
        TheBall.LaunchBall(velocity);
        TheBall.SetPos(ballCentre);
        TheBall.DetectPlatformCollisions(new[] { platform }, Frame);
    }

    [Theory]
    [InlineData(3, "lands")]
    [InlineData(14, "lands and saves")]
    [InlineData(7, "lands")]
    [InlineData(2, "ballcollsion_spikes")]
    [InlineData(8, "ballcollsion_lava")]
    [InlineData(0, "passes")]
    [InlineData(1, "bounces")]
    [InlineData(6, "bounces")]
    [InlineData(4, "wins")]
    public void FallingOntoAPlatformDoesWhatItsKindSays(int type, string outcome)
    {
        Play();
        Vector2 spawn = TheBall.SpawnPosition;
        // The ball falls at 300 pixels per second, which is 5 per 1/60 s frame. Starting 2 pixels
        // above the platform's top at -300, this frame reaches it.
        Vector2 above = new Vector2(240, -326);
        HitPlatform(type, above, new Vector2(0, 300));
        Vector2 v = TheBall.GetVelocity();
        // lands: stopped with zero velocity; type 14 also moves SpawnPosition to where the ball
        // landed. passes: nothing changes. bounces: the ball moves upward. wins: the level is
        // complete. Any other outcome names the sound to play and expects the ball back at its
        // spawn and stopped.
        switch (outcome)
        {
            case "lands":
            case "lands and saves":
                Assert.True(Stopped);
                Assert.Equal(Vector2.Zero, v);
                Assert.Equal(outcome == "lands" ? spawn : TheBall.GetPosition(), TheBall.SpawnPosition);
                break;
            case "passes":
                Assert.False(Stopped);
                Assert.Equal(above, TheBall.GetPosition());
                Assert.Equal(new Vector2(0, 300), v);
                break;
            case "bounces":
                Assert.False(Stopped);
                Assert.True(v.Y < 0);
                break;
            case "wins":
                Assert.Equal(Game1.GameState.levelComplete, Game1.currentGameState);
                Assert.Equal(SoundState.Playing, SoundOf("ballcollision_win"));
                break;
            default:
                Assert.True(Stopped);
                Assert.Equal(spawn, TheBall.GetPosition());
                Assert.Equal(SoundState.Playing, SoundOf(outcome));
                break;
        }
    }

    [Fact]
    public void OnlyTheStickyPlatformStopsABallFromTheSide()
    {
        Play();
        // This point is 2 pixels left of the platform's left edge at x = 200 and level with the
        // middle of its -300 to -276 height, and the ball moves right into it.
        Vector2 beside = new Vector2(174, -288);
        HitPlatform(7, beside, new Vector2(300, 0));
        Assert.True(Stopped);
        Assert.Equal(SoundState.Playing, SoundOf("ballcollsion_sticky"));

        // The next HitPlatform launches the ball again. A plain type 3 platform must send it back
        // left instead of holding it.
        GameDriver.Set(TheBall, "_stopped", true);
        HitPlatform(3, beside, new Vector2(300, 0));
        Assert.False(Stopped);
        Assert.True(TheBall.GetVelocity().X < 0);
    }

    [Fact]
    public void ATiltedPlatformBouncesTheBallOffItsTiltedFace()
    {
        Play();
        GraphicsManager graphics = Graphics;
        Platform mud = new Platform();
        mud.Init(new Vector2(200, -300), new Vector2(80, 24), 1, ref graphics);
        // Rotated by 0.5, the platform turns a ball falling straight onto its middle up and to the
        // right instead of straight back up.
        mud.SetRotation(0.5f);
        TheBall.LaunchBall(new Vector2(0, 300));
        TheBall.SetPos(new Vector2(240, -330));
        TheBall.DetectPlatformCollisions(new[] { mud }, Frame);
        Assert.True(TheBall.GetVelocity().X > 0);
        Assert.True(TheBall.GetVelocity().Y < 0);
    }

    [Fact]
    public void FallingBelowTheWorldOrStallingRespawnsTheBall()
    {
        Play();
        Vector2 spawn = TheBall.SpawnPosition;
        TheBall.LaunchBall(new Vector2(0, 300));
        // Moving down at y = -20, one frame is enough to take the ball below the world. It is then
        // respawned and stopped.
        TheBall.SetPos(new Vector2(240, -20));
        game.RunOneFrame();
        Assert.True(Stopped);
        Assert.Equal(spawn, TheBall.GetPosition());

        // Resting on mud, the ball stalls: a 3-2-1 countdown ticks, then it respawns.
        GraphicsManager graphics = Graphics;
        Platform mud = new Platform();
        mud.Init(new Vector2(0, -300), new Vector2(480, 24), 1, ref graphics);
        // The level's platforms are replaced by a single full-width mud platform, so the ball has
        // nowhere to go but rest on it.
        GameDriver.Set(typeof(Game1), "platformArray", new[] { mud });
        TheBall.LaunchBall(new Vector2(0, 0));
        TheBall.SetPos(new Vector2(240, -330));
        List<string> shown = new List<string>();
        // Up to 600 frames, 10 seconds at 60 per second, until the respawn stops the ball. Each
        // distinct non-empty stall text is recorded in the order it first appears.
        for (int i = 0; i < 600 && !Stopped; i++)
        {
            game.RunOneFrame();
            string text = GameDriver.Get<string>(TheBall, "_prevBallStallText");
            if (text != "" && !shown.Contains(text))
                shown.Add(text);
        }
        Assert.Equal(new[] { "3", "2", "1" }, shown);
        Assert.Equal(spawn, TheBall.GetPosition());
    }

    [Fact]
    public void APowerupIsCollectedChangesTheBallAndShowsItsPopupUntilAccepted()
    {
        Play();
        TheBall.LaunchBall(new Vector2(0, -10));
        // This spot, moving slowly up, overlaps level one's first power-up. Collecting it turns on
        // the trail, sets the texture to ball2, plays the sound and opens its popup.
        TheBall.SetPos(new Vector2(250, -580));
        game.RunOneFrame();
        Assert.True(GameDriver.Get<Powerup[]>(typeof(Game1), "powerupArray")[0].iscollected());
        Assert.True(BallProperties.trailEnabled);
        Assert.Equal("ball2", BallProperties.texture);
        Assert.Equal(SoundState.Playing, SoundOf("ballcollsion_powerup"));

        UIPopup popup = Popups.GetActivePopup();
        Assert.NotNull(popup);
        Assert.StartsWith("Art\n", popup.GetUITextBox().GetText());
        Vector2 paused = TheBall.GetPosition();
        // While the popup is open, the ball does not move.
        GameDriver.Frames(game, 3);
        Assert.Equal(paused, TheBall.GetPosition());

        // Clicking the popup's second button closes it, leaving no active popup, and the ball
        // moves again.
        popup.GetButton(1).E_LClick();
        Assert.Equal(-1, Popups.GetActivePopupID());
        GameDriver.Frames(game, 2);
        Assert.NotEqual(paused, TheBall.GetPosition());
    }

    /// <summary>Collects a new power-up of the given type at the ball's side.</summary>
    static void Collect(int type)
    {
        GraphicsManager graphics = Graphics;
        UIPopupManager popups = Popups;
        GameControl control = Program.game;
        Powerup powerup = new Powerup();
        powerup.Init(new Vector2(100, -100), type, ref graphics, ref popups);
        // collect returns true when it changed the ball's properties, and refreshballdata then
        // applies them to the ball.
        if (powerup.collect(graphics, ref control))
            TheBall.refreshballdata();
        // Closing the popups keeps them from pausing the game between collections.
        Popups.DisableAll();
    }

    [Fact]
    public void PowerupsStackByTypeKeepThreeTypesAndShowEachPopupOnce()
    {
        Play();
        // S_ID counts the popups created so far. Each new power-up type adds one only the first
        // time it is collected.
        int popupsShown = GameDriver.Get<int>(Popups, "S_ID");
        Collect(1);
        Collect(1);
        // Two launch power-ups of type 1 stack to 700.
        Assert.Equal(700f, BallProperties.launchpower);

        Collect(0);
        Collect(3);
        // Type 0 and type 3 added: the radius becomes 20 and the sprite 40 by 40, twice the
        // radius.
        Assert.Equal(20f, BallProperties.RADIUS);
        Assert.Equal(new Vector2(40, 40), TheBall.GetGraphicsObject().GetSize());

        // A fourth type evicts the oldest, launch power, and reverts it.
        Collect(4);
        Assert.Equal(600f, BallProperties.launchpower);
        Assert.True(BallProperties.trailEnabled);
        Assert.Equal(8, BallProperties.aimPredCount);
        // Each shrink takes 4 off the radius: 20 becomes 16. Four more give 12, 8, 4 and then 4
        // again. Four distinct types (1, 0, 3 and 4) account for the four new popups.
        Collect(3);
        Assert.Equal(16f, BallProperties.RADIUS);
        Assert.Equal(popupsShown + 4, GameDriver.Get<int>(Popups, "S_ID"));
        // The ball stops shrinking at a radius of 4.
        for (int i = 0; i < 4; i++)
            Collect(3);
        Assert.Equal(4f, BallProperties.RADIUS);

        // Clearing the collected power-ups brings back a radius of 24, no trail and 5 aim markers.
        Powerup.resetcollectedpowerups();
        Assert.Equal(24f, BallProperties.RADIUS);
        Assert.False(BallProperties.trailEnabled);
        Assert.Equal(5, BallProperties.aimPredCount);
    }

    [Fact]
    public void StickinessGrowsWithItsLevelAndLevelZeroRestoresIt()
    {
        // No game is started here, since CastPowerupEffect only changes the static BallProperties.
        // Type 2 at level 1 lowers friction from -0.8 to -10.8, and at level 4 it makes walls and
        // ceilings sticky, allows two sticks and uses ball_chem. Level 0 restores the defaults,
        // and type 6 returns false.
        Powerup.CastPowerupEffect(2, 1);
        Assert.Equal(-10.8f, BallProperties._friction);
        Assert.False(BallProperties.wallsticky);
        Powerup.CastPowerupEffect(2, 4);
        Assert.True(BallProperties.wallsticky && BallProperties.ceilingsticky);
        Assert.Equal(2, BallProperties.maxstickcount);
        Assert.Equal("ball_chem", BallProperties.texture);

        Powerup.CastPowerupEffect(2, 0);
        Assert.Equal(-0.8f, BallProperties._friction);
        Assert.False(BallProperties.wallsticky || BallProperties.ceilingsticky);
        Assert.Equal(1, BallProperties.maxstickcount);
        Assert.Equal("ball", BallProperties.texture);
        Assert.False(Powerup.CastPowerupEffect(6, 1));
    }
}
