/*
 * Keeps progress in ObscuredPrefs under keys built from world and level numbers, and turns off
 * screen sleep.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PrefsManager : MonoBehaviour {

    public static PrefsManager Instance;

    // Use this for initialization
    void Awake() {
        // Set in Awake so other scripts can use Instance from their Start.
        Instance = this;
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Creates the World key as 1 only when no value is stored yet.
        if(!ObscuredPrefs.HasKey("World"))
        {
            ObscuredPrefs.SetInt("World", 1);
        }  
    }

    public int GetUnlockedWorlds()
    {
        return ObscuredPrefs.GetInt("World");
    }
    public int GetUnlockedLevels(int world)
    {
        return ObscuredPrefs.GetInt("World"+ world.ToString()+ "Level");
    }
    public int GetLevelStars(int world, int level)
    {
        // For example world 1, level 4 reads the key World1Level4Star.
        return ObscuredPrefs.GetInt("World" + world.ToString() + "Level" + level.ToString()+ "Star");
    }

    public void SetUnlockedWorlds(int world)
    {
        ObscuredPrefs.SetInt("World",world);
    }
    public void SetUnlockedLevels(int world,int level)
    {
        ObscuredPrefs.SetInt("World" + world.ToString() + "Level", level);
    }
    public void SetUnlockedStars(int world, int level,int star)
    {
        ObscuredPrefs.SetInt("World" + world.ToString() + "Level"+ level.ToString()+ "Star", star);
    }
}
