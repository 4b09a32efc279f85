// What Unity's scene files and asset folders would hold: scenes 0, 2 and 3 laid out with their
// objects and wired fields, and blank placeholder sounds, ad textures and the score popup prefab.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must run before Engine.Start, whose Load calls Scenes[scene]. Only indexes 0, 2 and 3 get a
    /// builder, so loading any other index throws KeyNotFoundException. Running it again, as the
    /// tests do on each restart, replaces every entry.
    /// </summary>
    public static void Register()
    {
        var popup = new GameObject("ScorePopup", typeof(TextMesh));
        // The GameObject constructor adds every new object to Engine.Objects. Removing it here
        // leaves the popup only as an asset that is never updated or found, and that
        // Object.Instantiate copies as "ScorePopup(Clone)".
        Engine.Objects.Remove(popup);
        Engine.Assets["ScorePopup"] = popup;
        for (int i = 1; i <= 3; i++)
        {
            // Each texture's name is its own asset path, the string the billboard test compares
            // against.
            string path = "InGameAdsGen/M_1024x512_AdvertisingTexture03_LM_Ad_0" + i;
            Engine.Assets[path] = new Texture2D { name = path };
        }
        Engine.Scenes[0] = Start;
        Engine.Scenes[2] = Menu;
        Engine.Scenes[3] = Gameplay;
    }

    static void Start()
    {
        // GameManager is not marked as kept here, so it outlives the next Load only if a script
        // calls Object.DontDestroyOnLoad on it. Its Music and Sound children are then kept too,
        // because Kept follows the parent chain.
        var manager = new GameObject("GameManager", typeof(GameEvents), typeof(InAppData), typeof(PrefsManager), typeof(AudioManager), typeof(ScoreManager));
        var audio = manager.GetComponent<AudioManager>();
        audio.MusicSource = Make("Music", true, manager, typeof(AudioSource)).GetComponent<AudioSource>();
        audio.SoundSource = Make("Sound", true, manager, typeof(AudioSource)).GetComponent<AudioSource>();
        audio.MenuBGM = new AudioClip { name = "MenuBGM" };
        audio.GameBGM = new AudioClip { name = "GameBGM" };
        audio.ButtonSound = new AudioClip { name = "Button" };
        audio.GameoverSound = new AudioClip { name = "Gameover" };
        audio.LevelCompleteSound = new AudioClip { name = "LevelComplete" };
    }

    static void Menu()
    {
        var events = new GameObject("EventManager", typeof(EventManager)).GetComponent<EventManager>();
        // Objects made inactive here, such as LevelSelectionScreen and the faders, stay in
        // Engine.Objects but are not found by GameObject.Find until they are activated.
        events.MainScreen = Make("MainScreen", true, null, typeof(Image));
        events.LevelSelectionScreen = Make("LevelSelectionScreen", false, null, typeof(Image));
        events.MenuElements = new[] { "PlayButton", "SettingsButton", "QuitButton" }.Select(n => Make(n, true, null, typeof(Image))).ToArray();
        events.LevelSelectionElements = new[] { "BackButton", "NextWorldButton", "PreviousWorldButton" }.Select(n => Make(n, true, null, typeof(Image))).ToArray();
        events.SettingsFader = Make("SettingsFader", false, null, typeof(Image));
        events.SettingsScreen = Make("SettingsScreen", false, null);
        events.QuitFader = Make("QuitFader", false, null, typeof(Image));
        events.QuitScreen = Make("QuitScreen", false, null);
        events.LockedSprites = Numbered("Lock", 10, true);
        // In both toggles, index 0 holds the off marker and index 1 the on marker.
        events.SoundToggle = new[] { Make("SoundOff", true, null), Make("SoundOn", true, null) };
        events.MusicToggle = new[] { Make("MusicOff", true, null), Make("MusicOn", true, null) };
        // Naming typeof(RectTransform) makes it the object's transform, so the casts hold. World2
        // starts inactive.
        events.WorldLevels = new[] { Make("World1", true, null, typeof(RectTransform)), Make("World2", false, null, typeof(RectTransform)) }.Select(w => (RectTransform)w.transform).ToArray();
    }

    static void Gameplay()
    {
        var manager = new GameObject("GameplayManager", typeof(GameplayManager), typeof(UIManager));
        var gameplay = manager.GetComponent<GameplayManager>();
        gameplay.PauseFader = Make("PauseFader", false, null, typeof(Image));
        gameplay.GameoverFader = Make("GameoverFader", false, null, typeof(Image));
        gameplay.LevelCompleteFader = Make("LevelCompleteFader", false, null, typeof(Image));
        gameplay.PauseScreen = Make("PauseScreen", false, null);
        gameplay.GameoverScreen = Make("GameoverScreen", false, null);
        gameplay.LevelCompleteScreen = Make("LevelCompleteScreen", false, null);
        gameplay.GameplayScreenElements = new[] { Make("PauseButton", true, null, typeof(Image)), Make("HUD", true, null, typeof(Image)) };
        // Every public field of type Text gets an active object named after the field: the field
        // GMPTries is filled from the object "GMPTries", the name the tests read labels from.
        foreach (var field in typeof(GameplayManager).GetFields().Where(f => f.FieldType == typeof(Text)))
        {
            field.SetValue(gameplay, Make(field.Name, true, null, typeof(Text)).GetComponent<Text>());
        }
        // This runs before any script's Awake, which comes only in the first frame, so the label
        // shows NoOfTries as the field holds it at construction.
        gameplay.GMPTries.text = "Tries: " + gameplay.NoOfTries;
        gameplay.GPBestScore_Badge = Make("GPBestScore_Badge", false, null);
        gameplay.GP_Medal = Numbered("GPMedal", 3, false);
        gameplay.GO_Medals = Numbered("GOMedal", 3, false);
        var ui = manager.GetComponent<UIManager>();
        SetField(ui, "panel_GamePaused", Make("GamePausedPanel", false, null));
        SetField(ui, "panel_GameOver", Make("GameOverPanel", false, null));

        new GameObject("LevelLoader", typeof(LevelLoader));
        var levels = new GameObject("LEVELS");
        // Makes ten active levels, Level1 to Level10, each with its own four triggers under the
        // same four names. Target finds the first active match in creation order, so a trigger
        // command reaches whichever level is active, or Level1's if several are.
        foreach (var level in Numbered("Level", 10, true))
        {
            level.transform.SetParent(levels.transform);
            foreach (var trigger in new[] { "RAIL_Obj", "RAIL_Hit", "KillZone_001", "GameOverTrigger" })
            {
                Make(trigger, true, level, typeof(Collider2D), typeof(CollisionManager));
            }
        }

        // Its Collider2D is what the trigger commands pass. It starts at the origin and moves at 5
        // units a second, which is 5/60 per frame.
        var player = new GameObject("NinjaPlayer", typeof(Collider2D), typeof(NinjaMovementScript)) { tag = "Player" };
        var movement = player.GetComponent<NinjaMovementScript>();
        movement.PlayerSpeed = 5f;
        movement.Skater_Boy = Make("Skater_Boy", true, player, typeof(Animation));
        movement.Skater_Girl = Make("Skater_Girl", true, player, typeof(Animation));
        new GameObject("CheckpointManager", typeof(CheckpointManager));
        // Sets a world position of x = 300, where the tests expect the player to be parked after
        // the level ends.
        new GameObject("PlayerPos").transform.position = new Vector3(300, 0, 0);
        var ramp = new GameObject("GameOver_Ramp");
        for (int i = 1; i <= 5; i++)
        {
            // RampFX1 to RampFX4 start active and RampFX5 starts inactive.
            Make("RampFX" + i, i != 5, ramp);
        }
        var billboard = new GameObject("Billboard", typeof(MeshRenderer), typeof(InGameAdsGenerator));
        // One material with no texture; materials[0] is where the ad texture goes and what show
        // prints.
        billboard.GetComponent<MeshRenderer>().materials = new[] { new Material() };
    }

    static GameObject Make(string name, bool active, GameObject parent, params Type[] components)
    {
        // Each call adds a new object even if the name already exists, so repeated names, like the
        // triggers, are told apart only by order or parent.
        var go = new GameObject(name, components);
        go.SetActive(active);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static GameObject[] Numbered(string name, int count, bool active)
    {
        // Numbered("Lock", 10, true) gives Lock1 to Lock10, counted from 1 and with no parent.
        return Enumerable.Range(1, count).Select(i => Make(name + i, active, null)).ToArray();
    }

    // Sets a private [SerializeField] field, as Unity's scene loader does.
    static void SetField(object target, string field, object value)
    {
        // GetField gives null when the type has no private instance field of that name, and
        // SetValue on it then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
