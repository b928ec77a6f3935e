using UnityEngine;

/// <summary>
/// Saved progress: the death count and the current level, kept in PlayerPrefs.
/// </summary>
public class GameData
{
    public static GameData Instance = new GameData();

    public int GetDeathCount()
    {
        return PlayerPrefs.GetInt("DEATH_COUNT", 0);
    }

    public void IncrementDeath()
    {
        PlayerPrefs.SetInt("DEATH_COUNT", GetDeathCount() + 1);
    }

    public int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CURRENT_LEVEL", 1);
    }

    public void IncrementCurrentLevel()
    {
        PlayerPrefs.SetInt("CURRENT_LEVEL", GetCurrentLevel() + 1);
    }

    public void ClearData()
    {
        PlayerPrefs.DeleteKey("DEATH_COUNT");
        PlayerPrefs.DeleteKey("CURRENT_LEVEL");
    }
}
