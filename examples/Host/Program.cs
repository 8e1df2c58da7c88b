// The start: does the Unity player's part for the splash scene and no more. It sets the paths
// and the screen, registers the prefabs Prefabs/GameManager and Prefabs/AchievementsRoot (the
// achievement banner, with what GameManager.AddMsg and DestroyAfterDelay look up), opens the
// splash scene (LoadLevel with its background, CopyDBFile), runs frames until MainMenu is loaded
// and prints what the game holds.
// Usage: dotnet run --project examples/Host [data folder]
using System;
using System.IO;
using UnityEngine;

if (args.Length > 0) Application.persistentDataPath = Path.GetFullPath(args[0]);
Directory.CreateDirectory(Application.persistentDataPath);
Screen.width = 1136;
Screen.height = 640;

using (Host.Prefabs())
{
    var prefab = new GameObject("GameManager");
    prefab.AddComponent<GameManager>();
    Resources.Register("Prefabs/GameManager", prefab);

    var banner = new GameObject("AchievementsRoot");
    var panel = Child(banner, "AchievementPanel");
    GameObject content = Child(Child(panel, "Frame"), "Content");
    Child(content, "Label").AddComponent<UILabel>();
    Child(content, "SoundAchievement").AddComponent<AudioSource>();
    var slide = panel.AddComponent<TweenPosition>();
    slide.from = new Vector3(0, -150, 0);
    slide.to = new Vector3(0, 20, 0);
    banner.AddComponent<DestroyAfterDelay>().animation = panel;
    Resources.Register("Prefabs/AchievementsRoot", banner);
}

Application.loadedLevelName = "Splash";
using (Host.Scene())
{
    var splash = new GameObject("LoadLevel");
    var background = new GameObject("Background");
    background.transform.parent = splash.transform;
    splash.AddComponent<LoadLevel>().background = background;
    new GameObject("CopyDBFile").AddComponent<CopyDBFile>();
}

while (Application.loadedLevelName != "MainMenu") Host.Step(0.02f);
Host.Step(0.02f);

GameManager game = GameManager.instance;
Console.WriteLine("Scene: " + Application.loadedLevelName + ", data: " + Application.persistentDataPath);
Console.WriteLine("Launch: " + PlayerPrefs.GetInt("Played_Game"));
foreach (WorldInfo world in game.wrldManager.worlds)
    Console.WriteLine("World " + world.worldID + " " + world.worldName + ": " + game.lvlManager.getLevelsByWorldID(world.worldID).Count
        + " levels, " + (world.unlocked == 1 ? "unlocked" : "locked"));
Console.WriteLine("Levels: " + game.lvlManager.levels.Count + ", unlocked: " + game.lvlManager.levels.FindAll(l => l.unlocked == 1).Count);
Console.WriteLine("Sound: " + (game.GetAudioSettings() ? "on" : "off") + ", controls: " + game.GetControlsType() + ", language: " + game.GetLanguage());

static GameObject Child(GameObject parent, string name)
{
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child;
}
