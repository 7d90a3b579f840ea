/*
 * Runs the game through the same typed commands as the console host, using Program.Run,
 * Program.Find and Host, and checks object fields and the captured console output. xUnit builds a
 * new instance for each test, so the constructor runs first every time: it redirects the console,
 * resets the static scores and options and registers the scenes. The helpers then start a scene
 * with Host.Start, which clears engine state, and run frames until the scripts have started. Most
 * tests build on the level after its opening fade, since input and movement stay frozen until
 * then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts and the engine keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, through the scenes the start builds and its typed commands,
// then the rules and branches the jobs rest on.
public class GameTests
{
    /// <summary>
    /// Every line the stubs print, such as AudioSource plays and Debug.Log, lands here, and the
    /// tests search it with Contains.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        // These statics outlive a test; 150 and 1 match the sliders' starting values in the menu
        // scene.
        Player.ObjectsCollected = 0;
        Options.MouseSensitivity = 150;
        Options.AudioVolume = 1;
        // Register assigns the same four keys each time, so calling it once per test does no harm.
        Scenes.Register();
    }

    static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    static MainMenu Menu()
    {
        Host.Start(0);
        Run("frames 1");
        return Program.Find<MainMenu>("MainMenu");
    }

    // The level once its opening fade has freed the player.
    static Player Level()
    {
        Host.Start(1);
        // 70 frames is the count the fade test needs before the overlay is clear and the freeze
        // flags are off.
        Run("frames 70");
        return Player.Instance;
    }

    static Win WinScreen(byte collected)
    {
        // This is set before Start, because Host.Start clears engine state but not the game's
        // statics.
        Player.ObjectsCollected = collected;
        Host.Start(2);
        Run("frames 1");
        return Program.Find<Win>("Win");
    }

    [Fact]
    public void MainMenuOpens()
    {
        var menu = Menu();
        Assert.True(menu.MainMenuScreen.activeSelf);
        Assert.False(menu.LoadingScreen.activeSelf || menu.OptionsMenuScreen.activeSelf);
        // The menu is expected to cap the rate at 45, which makes Time.deltaTime 1/45 s.
        Assert.Equal(45, Application.targetFrameRate);
        Assert.Contains("Loaded scene 0", output.ToString());
    }

    [Fact]
    public void OptionsSetSensitivityAndVolume()
    {
        var menu = Menu();
        // 120.7 is expected to become 120 and 0.456 to read 45%, so both are cut down rather than
        // rounded.
        Run("click Options", "slider Sensitivity 120.7", "slider Volume 0.456", "frames 1");
        Assert.True(menu.OptionsMenuScreen.activeSelf);
        Assert.False(menu.MainMenuScreen.activeSelf);
        Assert.Equal(120, Options.MouseSensitivity);
        Assert.Equal(0.456f, Options.AudioVolume);
        Assert.Equal("120°/ΔpxΔt", menu.SensitivityValueText.text);
        Assert.Equal("45%", menu.VolumeValueText.text);
        Run("click Back");
        Assert.True(menu.MainMenuScreen.activeSelf);
        Assert.False(menu.OptionsMenuScreen.activeSelf);
    }

    [Fact]
    public void PlayShowsLoadingAndLoadsTheLevel()
    {
        var menu = Menu();
        Run("click Play");
        Assert.True(menu.LoadingScreen.activeSelf);
        Assert.Contains("Loading game.", output.ToString());
        // LoadScene only sets Host.Next, so the scene changes at the end of the next frame.
        Run("frames 1");
        Assert.Equal(1, Host.Scene);
    }

    [Fact]
    public void QuitFromTheMainMenu()
    {
        Menu();
        Run("click Quit");
        Assert.True(Host.QuitAsked);
    }

    [Fact]
    public void LevelStartsLockedWithMusicAndFadesIn()
    {
        // These are set before the level starts, so its scripts read them in Start.
        Options.AudioVolume = 0.5f;
        Options.MouseSensitivity = 100;
        Host.Start(1);
        Run("frames 1");
        var player = Player.Instance;
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.Equal(player.PlayerBody, AudioManager.SourceObject.transform.parent);
        Assert.All(AudioManager.Tracks, Assert.NotNull);
        // The collect preset's volume of 1 times the option 0.5 gives 0.5, and mainsong's 0.6
        // gives the 0.3 checked below.
        Assert.Equal(0.5f, AudioManager.Tracks[1].Volume);
        Assert.Contains("AudioTracks plays mainsong (volume 0.3,", output.ToString());
        Assert.Equal(100, player.MouseSensitivity);
        Assert.All(player.UIObjects, marker => Assert.False(marker.activeSelf));
        Assert.Equal(1, player.ScreenAnimation.TransitionOverlayImage.color.a);
        Assert.True(player.FreezeInputs && player.FreezePhysics);
        Run("frames 69");
        Assert.True(player.ScreenAnimation.TransitionOverlayImage.color.a <= 0);
        Assert.False(player.FreezeInputs || player.FreezePhysics);
    }

    [Fact]
    public void WalkAtSpeedNoFasterDiagonallyAndFallWhenNotGrounded()
    {
        var body = Level().PlayerBody;
        Run("axis Vertical 1", "frames 45");
        // 45 frames of full forward input must move the player 1.4 m.
        Assert.Equal(1.4f, body.position.z, 3);
        var from = body.position;
        Run("axis Horizontal 1", "frames 45");
        // With both axes at 1 the diagonal still covers 1.4 m rather than about 1.98 m (√2 times
        // as far), so the input is expected to be cut to length 1.
        Assert.Equal(1.4f, (body.position - from).magnitude, 3);
        Run("axis Horizontal 0", "axis Vertical 0");
        body.position = new Vector3(0, 2, 0);
        Run("frames 10");
        // About half g t squared after the push down: 0.35 m. Adding the push again each frame falls below 1.2.
        Assert.InRange(body.position.y, 1.6f, 1.7f);
        Run("frames 30");
        // The player is expected to stop exactly on the floor's top face, where Move clamps y to
        // the box's top.
        Assert.Equal(0, body.position.y);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraWithin85Degrees()
    {
        var player = Level();
        Run("axis Mouse X 0.3", "axis Mouse Y -0.3", "frames 30");
        // Mouse X 0.3 for 30 frames is expected to give 30 degrees of yaw, so 0.3 is one degree a
        // frame.
        Assert.Equal(30, player.PlayerBody.eulerAngles.y, 2);
        Assert.Equal(30, player.Camera.localRotation.eulerAngles.x, 2);
        Run("frames 100");
        // After 130 frames of looking down the pitch is expected to stop at 85.
        Assert.Equal(85, player.Camera.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void CollectTheObjectAtTheScreenCentre()
    {
        var player = Level();
        Assert.True(player.GrabCrosshair.activeSelf);
        // Collectable 0 sits 2 m straight ahead at eye height, so the centre ray hits it. Mouse up
        // afterwards keeps the click to one frame.
        Run("mouse down", "frames 1", "mouse up");
        Assert.True(player.ObjectCollected(0));
        // Find returns null once the object has been removed at the end of the frame.
        Assert.Null(Program.Find<CollectableObject>("Collectable0"));
        Assert.Contains("AudioTracks plays collect", output.ToString());
        Run("frames 1");
        Assert.True(player.UIObjects[0].activeSelf);
        Assert.Equal("1/8 objects collected", player.ObjectsCollectedText.text);
    }

    [Fact]
    public void PlaySoundByPresetNameAndLogAnUnknownOne()
    {
        var player = Level();
        Options.AudioVolume = 0.5f;
        player.PlaySound("collect");
        Assert.Equal(0.5f, AudioManager.Tracks[1].Volume);
        Assert.Contains("Playing sound : collect", output.ToString());
        Options.AudioVolume = 0.2f;
        // The volumes are noted after the option changes to 0.2, so the check below shows that an
        // unknown name leaves every track as it was.
        var volumes = AudioManager.Tracks.Select(track => track.Volume).ToList();
        player.PlaySound("nothing");
        Assert.Contains("Could not find sound : nothing", output.ToString());
        Assert.Equal(volumes, AudioManager.Tracks.Select(track => track.Volume));
    }

    [Fact]
    public void TabTogglesThePauseMenuWhichContinuesAndQuits()
    {
        Level();
        var ui = UIManager.Instance;
        // Host.Frame clears Keys, so each typed Tab counts for exactly one frame and each pair
        // toggles the menu once.
        Run("key Tab", "frames 1");
        Assert.True(ui.PauseMenu.activeSelf && ui.PauseMenu3DUICamera.activeSelf && Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("key Tab", "frames 1");
        Assert.False(ui.PauseMenu.activeSelf || Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("key Tab", "frames 1", "click Continue");
        Assert.False(ui.PauseMenu.activeSelf);
        Run("key Tab", "frames 1", "click Quit");
        Assert.True(Host.QuitAsked);
    }

    [Fact]
    public void WalkingIntoTheTriggerFadesAndLoadsItsScene()
    {
        var player = Level();
        // A second controller moved from the origin to (0, 1, -3) lands inside the trigger. The
        // test expects this not to start the fade, so only the player sets it off.
        new GameObject("Crate").AddComponent<CharacterController>().Move(new Vector3(0, 1, -3));
        Run("frames 1");
        Assert.False(player.FreezeInputs);
        // At 1.4 m per 45 frames, reaching the face at z -2.5 takes about 2.5 / 1.4 × 45 ≈ 80
        // frames, so 85 frames are enough.
        Run("axis Vertical -1", "frames 85");
        Assert.True(player.FreezeInputs && player.ScreenAnimation.TransitionOverlayImage.color.a > 0);
        Assert.Equal(1, Host.Scene);
        Run("frames 30");
        Assert.Equal(2, Host.Scene);
    }

    [Fact]
    public void TeleportMovesAndTurnsThePlayerWhileTheScreenIsOpaque()
    {
        var player = Level();
        var fade = player.ScreenAnimation;
        var target = new GameObject("Target").transform;
        target.position = new Vector3(3, 0, 4);
        target.eulerAngles = new Vector3(10, 90, 0);
        fade.StartCoroutine(fade.TeleportAnimation(target, false));
        Assert.True(player.FreezeInputs);
        // The loop runs at most 100 frames and waits for the move, which is expected while the
        // overlay is opaque.
        for (int i = 0; i < 100 && player.PlayerBody.position.x == 0; i++)
            Run("frames 1");
        Assert.True(fade.TransitionOverlayImage.color.a >= 1);
        Run("frames 60");
        Assert.Equal((3f, 4f), (player.PlayerBody.position.x, player.PlayerBody.position.z));
        Assert.Equal(90, player.PlayerBody.eulerAngles.y, 2);
        Assert.Equal(10, player.Camera.localRotation.eulerAngles.x, 2);
        Assert.False(player.FreezeInputs || player.FreezePhysics);
        target.eulerAngles = new Vector3(-10, 0, 0);
        fade.StartCoroutine(fade.TeleportAnimation(target, true));
        Run("frames 1");
        // -10 reads back as 350 because the angles are read in 0 to 360. With true, the new pitch
        // is expected after one frame.
        Assert.Equal(350, player.Camera.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void AllEightCollectedWinsAndAnyKeyQuits()
    {
        var win = WinScreen(0b11111111);
        Assert.Equal("You Win", win.TitleText.text);
        Assert.Equal("well done." + Win.PressAnyKey, win.MessageText.text);
        Assert.False(Host.QuitAsked);
        Host.Start(0);
        // The mouse is held through a frame, so mouseBefore becomes true. After the reload
        // anyKeyDown ignores the still-held mouse, and only the fresh Tab counts.
        Run("mouse down", "frames 1");
        SceneManager.LoadScene(2);
        Run("frames 2");
        Assert.Equal(2, Host.Scene);
        Assert.False(Host.QuitAsked);
        Run("key Tab", "frames 1");
        Assert.True(Host.QuitAsked);
    }

    [Fact]
    public void BackgroundMusicFollowsTheVolumeOption()
    {
        Menu();
        Run("click Options", "slider Volume 0.4", "frames 2");
        // The music's base volume of 0.5 times the option 0.4 gives 0.2.
        Assert.Equal(0.2f, Program.Find<AudioSource>("MenuMusic").volume, 4);
    }

    [Fact]
    public void PlayButtonHighlightBlinksInItsColour()
    {
        Menu();
        var play = Program.Find<Button>("Play");
        var seen = new List<Color> { play.colors.highlightedColor };
        Run("frames 1");
        // One sample is taken before a frame and one after. The blink colour and clear are each
        // expected among them.
        seen.Add(play.colors.highlightedColor);
        Assert.Contains(play.gameObject.GetComponent<ButtonAnimation>().Colour, seen);
        Assert.Contains(new Color(0, 0, 0, 0), seen);
    }

    [Fact]
    public void PauseCameraFollowsPositionAndRotationAndScaleOnlyWhenSet()
    {
        var player = Level();
        Run("axis Mouse X 0.3", "frames 10", "axis Mouse X 0", "key Tab", "frames 2");
        var follow = Program.Find<Follow>("PauseMenu3DUICamera");
        player.Camera.localScale = new Vector3(2, 2, 2);
        Run("frames 1");
        Assert.Equal(player.Camera.position, follow.transform.position);
        // Ten frames of Mouse X 0.3 give 10 degrees of yaw, which the follower is expected to
        // copy.
        Assert.Equal(10, follow.transform.eulerAngles.y, 2);
        Assert.Equal(1, follow.transform.localScale.x);
        follow.Scale = true;
        Run("frames 1");
        // Scale is copied only once the flag is set, so 1 becomes 2 only now.
        Assert.Equal(2, follow.transform.localScale.x);
        follow.Target = null;
        follow.transform.position = new Vector3(1, 2, 3);
        Run("frames 1");
        // With no target the follower keeps wherever it was placed.
        Assert.Equal(new Vector3(1, 2, 3), follow.transform.position);
    }

    [Fact]
    public void CollectablesSpinClockwiseOrNot()
    {
        Level();
        var spin = Program.Find<Rotate>("Collectable2");
        spin.Speed = 45;
        spin.transform.eulerAngles = new Vector3(0, 90, 0);
        Run("frames 1");
        // Speed 45 is expected to add one degree in one frame, from 90 to 91. Turning the other
        // way, two frames then take it to 89.
        Assert.Equal(91, spin.transform.eulerAngles.y, 2);
        spin.Clockwise = false;
        Run("frames 2");
        Assert.Equal(89, spin.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void SantaWandersInRandomSteps()
    {
        Level();
        var santa = Program.Find<SantaMovement>("Santa").transform;
        var steps = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            var from = santa.position;
            Run("frames 1");
            Assert.Equal(0.2f, (santa.position - from).magnitude, 4);
            steps.Add((santa.position - from).ToString());
        }
        // Each step is 0.2 long, and 40 frames are expected to show exactly four different steps.
        Assert.Equal(4, steps.Count);
    }

    [Fact]
    public void CrosshairAndCollectNeedACollectableWithinReach()
    {
        var player = Level();
        player.CollectRange = 1.5f;
        Run("mouse down", "frames 1", "mouse up");
        // Collectable 0 is 2 m from the eye, so a range of 1.5 misses it and 3.5 reaches it.
        Assert.False(player.ObjectCollected(0) || player.GrabCrosshair.activeSelf);
        player.CollectRange = 3.5f;
        Run("frames 1");
        Assert.True(player.GrabCrosshair.activeSelf);
        Run("axis Mouse Y -1", "frames 30");
        // Mouse Y -1 for 30 frames tilts the view down to its limit, and the ray no longer meets
        // the collectable.
        Assert.False(player.GrabCrosshair.activeSelf);
    }

    [Fact]
    public void NothingMovesWhilePausedOrFrozen()
    {
        var player = Level();
        void AssertStill()
        {
            Assert.Equal(Vector3.zero, player.PlayerBody.position);
            Assert.Equal(Vector3.zero, player.PlayerBody.eulerAngles);
            Assert.Equal(Vector3.zero, player.Camera.localRotation.eulerAngles);
        }
        Run("key Tab", "frames 1", "axis Vertical 1", "axis Mouse X 1", "axis Mouse Y 1", "frames 10");
        AssertStill();
        player.FreezeInputs = player.FreezePhysics = true;
        // Tab while frozen is expected not to open the pause menu.
        Run("key Tab", "frames 10");
        Assert.False(UIManager.Instance.InMenu);
        AssertStill();
    }

    [Fact]
    public void WinLoadsTheAlternativeScreenForExactlyOneTwoFourAndFiveElseEnds()
    {
        // 0b00110110 sets bits 1, 2, 4 and 5, which loads scene 3. Adding bit 0 gives the ending
        // texts instead.
        WinScreen(0b00110110);
        Assert.Equal(3, Host.Scene);
        var win = WinScreen(0b00110111);
        Assert.Equal("you ended", win.TitleText.text);
        Assert.Equal("nice job." + Win.PressAnyKey, win.MessageText.text);
    }

    [Fact]
    public void AudioPresetScalesByVolumeKeepsTheClipWithoutOneAndNullChangesNothing()
    {
        var player = new GameObject("Body").AddComponent<Player>();
        Player.Instance = player;
        player.PlayerBody = player.transform;
        AudioManager.Initiate();
        var clip = new AudioClip { name = "song" };
        Options.AudioVolume = 0.5f;
        AudioManager.SetSound(new AudioPreset { Sound = clip, Volume = 0.8f, TrackSlot = 0 });
        // 0.8 times the option 0.5 gives 0.4.
        Assert.Equal(0.4f, AudioManager.Tracks[0].Volume, 4);
        AudioManager.SetSound(new AudioPreset { Volume = 1, Pitch = 2, TrackSlot = 0 });
        var source = AudioManager.SourceObject.GetComponent<AudioSource>();
        // A preset with no Sound keeps the previous clip but still sets the pitch.
        Assert.Same(clip, source.clip);
        Assert.Equal(2, source.pitch);
        AudioManager.SetSound(null);
        // Null changes nothing, so the volume stays at the 0.5 that the second preset set: 1 times
        // 0.5.
        Assert.Equal(0.5f, source.volume);
    }

    [Fact]
    public void CollectingAnIdTwiceSetsOneBit()
    {
        var player = new GameObject("Body").AddComponent<Player>();
        player.CollectObject(3);
        player.CollectObject(3);
        // ID 3 sets bit 1 << 3 = 8, and setting it twice leaves it at 8.
        Assert.Equal(0b1000, Player.ObjectsCollected);
        Assert.True(player.ObjectCollected(3));
        Assert.False(player.ObjectCollected(2));
    }
}
