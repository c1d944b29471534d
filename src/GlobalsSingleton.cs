using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's saved state, loaded from PlayerPrefs on first use.
/// </summary>
public class GlobalsSingleton
{
    public const int LevelCount = 20;

    static GlobalsSingleton instance;

    public static GlobalsSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalsSingleton();
                instance.LoadProgress();
            }
            return instance;
        }
    }

    /// <summary>
    /// One entry a level: -1 locked, 0 to 3 stars.
    /// </summary>
    public List<int> LevelStars = new List<int>();
    public int SelectedLevel;
    public int CurrentPanelLevel;
    public int PlayerCash;
    public bool shadows;

    void LoadProgress()
    {
        PlayerCash = PlayerPrefs.GetInt("PlayerCash", 0);
        shadows = PlayerPrefs.GetInt("shadows", 1) == 1;
        // A new player has the first level open and the others locked.
        for (int i = 0; i < LevelCount; i++)
            LevelStars.Add(PlayerPrefs.GetInt("LevelStars" + i, i == 0 ? 0 : -1));
    }

    public void SaveProgress()
    {
        PlayerPrefs.SetInt("PlayerCash", PlayerCash);
        for (int i = 0; i < LevelStars.Count; i++)
            PlayerPrefs.SetInt("LevelStars" + i, LevelStars[i]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// No analytics service here: the page goes to the log.
    /// </summary>
    public void LogPage(string page)
    {
        Debug.Log("Page: " + page);
    }
}
