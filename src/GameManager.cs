using UnityEngine;

/// <summary>
/// Gameplay level state. The kill that reaches totalTarget completes the level and unlocks the
/// next level of the selected mission.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int totalTarget;
    public GameState gameState;
    int terroristKills = 0;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ObjectiveMeta objectiveMeta = FindObjectOfType<ObjectiveMeta>();
        if (objectiveMeta)
        {
            objectiveMeta.CreateItem(GameData.Instance.getSelectedLevel(PlayerPrefs.GetInt("SelectedMission"), PlayerPrefs.GetInt("SelectedLevel")).getObjective());
        }
    }

    public void updateTerroristKills()
    {
        terroristKills++;
        if (terroristKills == totalTarget && gameState == GameState.Playing)
        {
            gameState = GameState.Completed;
            // Only finishing the highest unlocked level unlocks another, up to the mission's last.
            GameData.Mission mission = GameData.Instance.getSelectedMission(PlayerPrefs.GetInt("SelectedMission"));
            string key = "TotalLevels_" + mission.getName();
            int unlocked = PlayerPrefs.GetInt(key);
            if (PlayerPrefs.GetInt("SelectedLevel") == unlocked - 1 && unlocked < mission.levels.Length)
            {
                PlayerPrefs.SetInt(key, unlocked + 1);
            }
        }
    }
}
