using UnityEngine;

/// <summary>
/// The missions and their levels, set in the inspector.
/// </summary>
public class GameData : MonoBehaviour
{
    static GameData _instance = null;
    public Mission[] missions;

    [System.Serializable]
    public class Mission
    {
        public string name;
        public string description;
        public Level[] levels;

        public string getName()
        {
            return name;
        }

        public string getDescription()
        {
            return description;
        }
    }

    [System.Serializable]
    public class Level
    {
        public string objective;
        public int reward;

        public string getObjective()
        {
            return objective;
        }

        public int getReward()
        {
            return reward;
        }
    }

    /// <summary>
    /// Finds the scene instance on first use, and again after a scene load destroyed it.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameData)) as GameData;
            }
            return _instance;
        }
    }

    public Mission getSelectedMission(int mission)
    {
        return missions[mission];
    }

    public Level getSelectedLevel(int mission, int level)
    {
        return missions[mission].levels[level];
    }
}
