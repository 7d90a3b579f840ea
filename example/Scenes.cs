// The game's scenes by build index, each built from the game's own scripts as the scene wires them.
// Sound clips are blank placeholders; scene 3's screen is not in the code, so it is a placeholder.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Scenes[0] = MainMenuScene;
        Host.Scenes[1] = Level;
        Host.Scenes[2] = WinScreen;
        // Index 3 builds one empty object, so loading it shows nothing and runs no script.
        Host.Scenes[3] = () => Make("AlternativeWinScreen");
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // SetParent keeps the world position, so a new object stays at the world origin after
        // parenting, not at its parent's position; positions set afterwards are world positions.
        go.transform.SetParent(parent?.transform);
        return go;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Program's click command invokes onClick directly, so the button runs the given menu method
    /// with no event system between.
    /// </summary>
    static Button AddButton(string name, GameObject parent, Action click)
    {
        var button = Make<Button>(name, parent);
        button.onClick = click;
        return button;
    }

    static void MainMenuScene()
    {
        var menu = Make<MainMenu>("MainMenu");
        menu.MainMenuScreen = Make("MainMenuScreen");
        var play = AddButton("Play", menu.MainMenuScreen, menu.LoadGame);
        var blink = play.gameObject.AddComponent<ButtonAnimation>();
        blink.Target = play;
        blink.Colour = new Color32(255, 200, 0, 255);
        AddButton("Options", menu.MainMenuScreen, menu.OpenOptionsMenu);
        AddButton("Quit", menu.MainMenuScreen, menu.QuitGame);

        menu.LoadingScreen = Make("LoadingScreen");
        Make<Text>("LoadingText", menu.LoadingScreen).text = "Loading...";

        // The sliders are named Sensitivity and Volume so that typed slider commands find them by
        // name; their starting values 150 and 1 match the Options values the tests reset to.
        var options = menu.OptionsMenuScreen = Make("OptionsMenuScreen");
        (menu.SensitivitySlider = Make<Slider>("Sensitivity", options)).value = 150;
        (menu.VolumeSlider = Make<Slider>("Volume", options)).value = 1;
        menu.SensitivityValueText = Make<TMP_Text>("SensitivityValue", options);
        menu.VolumeValueText = Make<TMP_Text>("VolumeValue", options);
        AddButton("Back", options, menu.CloseOptionsMenu);

        // The tests expect this 0.5 to be scaled by the Volume option, so a slider at 0.4 gives
        // 0.2.
        var music = Make<AudioSource>("MenuMusic");
        music.clip = new AudioClip { name = "menu music" };
        music.volume = 0.5f;
        music.loop = true;
        music.gameObject.AddComponent<SoundVolumeSetter>().Sound = music;
        music.Play();
    }

    static void Level()
    {
        // A box 1 high centred at y -0.5 has its top face at y 0, and CharacterController.Move
        // stops the falling player there.
        var floor = Make<Collider>("Floor");
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.transform.localScale = new Vector3(40, 1, 40);

        var controller = Make<CharacterController>("Player");
        controller.gameObject.tag = "Player";
        var player = controller.gameObject.AddComponent<Player>();
        player.PlayerBody = controller.transform;
        player.Controller = controller;
        // The player starts frozen, and the tests expect the opening fade to clear both flags.
        player.FreezeInputs = player.FreezePhysics = true;
        var camera = Make<Camera>("PlayerCamera", controller.gameObject);
        camera.gameObject.tag = "MainCamera";
        // The camera is already parented, so this sets its world position: 1.6 m above the player
        // at the origin. That is the collectables' height, so the screen-centre ray runs level
        // into collectable 0.
        camera.transform.position = Vector3.up * 1.6f;
        player.Camera = camera.transform;

        var hud = Make("HUD");
        player.ObjectsCollectedText = Make<Text>("CollectedText", hud);
        player.GrabCrosshair = Make("GrabCrosshair", hud);
        // Marker i goes with collectable ID i, and the tests expect collecting ID 0 to show
        // Marker0.
        for (int i = 0; i < 8; i++)
            player.UIObjects[i] = Make("Marker" + i, hud);

        var fade = Make<ScreenTransitionAnimation>("TransitionOverlay");
        fade.TransitionOverlayImage = fade.gameObject.AddComponent<Image>();
        fade.Player = player;
        player.ScreenAnimation = fade;

        // The tests expect a preset's volume to be scaled by the Volume option, so mainsong's 0.6
        // at option 0.5 plays at 0.3.
        player.AudioPresets = new[]
        {
            new AudioPreset { Name = "mainsong", Sound = new AudioClip { name = "mainsong" }, Volume = 0.6f, Pitch = 1, Looping = true, TrackSlot = 0 },
            new AudioPreset { Name = "collect", Sound = new AudioClip { name = "collect" }, Volume = 1, Pitch = 1, TrackSlot = 1 },
        };

        // Eye height on a 2 m circle round the spawn, 45 degrees apart, ID 0 ahead and going clockwise.
        for (int i = 0; i < 8; i++)
        {
            var item = Make<CollectableObject>("Collectable" + i);
            // The tests expect ID i to set bit i of Player.ObjectsCollected, so ID 3 gives 0b1000.
            item.ID = (byte)i;
            item.gameObject.tag = "Collectable";
            item.gameObject.AddComponent<Rotate>();
            // This Collider is the item's own 0.3 m box, taken from its localScale, which the grab
            // raycast hits.
            item.gameObject.AddComponent<Collider>();
            // For i = 2 the 90-degree turn takes (0, 1.6, 2) to (2, 1.6, 0), to the right of the
            // spawn.
            item.transform.position = Quaternion.Euler(0, 45 * i, 0) * new Vector3(0, 1.6f, 2);
            item.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }

        var ui = Make<UIManager>("UIManager");
        ui.PauseMenu = Make("PauseMenu");
        AddButton("Continue", ui.PauseMenu, ui.ContinueButton);
        AddButton("Quit", ui.PauseMenu, ui.QuitButton);
        var follow = Make<Follow>("PauseMenu3DUICamera");
        follow.Follower = follow.transform;
        follow.Target = camera.transform;
        ui.PauseMenu3DUICamera = follow.gameObject;

        Make<SantaMovement>("Santa").transform.position = new Vector3(6, 0, 6);

        // The box spans x -1 to 1, y 0 to 2 and z -3.5 to -2.5. The player's position at floor
        // height enters it after walking backwards 2.5 m. Index 2 is the win screen.
        var trigger = Make<LoadSceneCollision>("SceneTrigger");
        trigger.SceneIndex = 2;
        trigger.Animation = fade;
        // Because the box is a trigger, Move does not land the player on it; it only gets
        // OnTriggerEnter.
        trigger.gameObject.AddComponent<Collider>().isTrigger = true;
        trigger.transform.position = new Vector3(0, 1, -3);
        trigger.transform.localScale = new Vector3(2, 2, 1);
    }

    static void WinScreen()
    {
        var win = Make<Win>("Win");
        win.TitleText = Make<TMP_Text>("Title", win.gameObject);
        win.MessageText = Make<TMP_Text>("Message", win.gameObject);
    }
}
