/*
 * Runs the menu scene. Menus and submenus are CanvasGroups chosen by GameObject name; OpenMenu and
 * OpenSubmenu hide the others at once, and Update fades the chosen one in. Mission and level
 * choices are saved in PlayerPrefs, and levels are unlocked by a per-mission count stored under
 * "TotalLevels_" plus the mission name from GameData. SelectLevel starts a coroutine that types
 * out the level objective. Ads, dialogs, analytics and scene loading go through the AdsManager
 * singleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    public string currentMenu = "MainMenu";
    public GameObject canvasObjRef;
    public CanvasGroup[] Menues;
    /// <summary>
    /// Set by OpenMenu; Update fades CurrentMenuCG in and makes it interactive only once alpha
    /// reaches 1, then clears the flag. canShowMenu does the same for submenus.
    /// </summary>
    bool canChange = false;
    public float changeSpeed = 2f;
    public float typingSpeed = 0.5f;
    CanvasGroup CurrentMenuCG;
    public Text DescriptionTxt, LevelTxt, MissionTitleTxt, MissionDescriptionTxt;
    public GameObject GameStartPanel;
    public Text ObjectiveTxt;
    public string levelDescription = "Hello world!";
    public Text RewardTxt;
    public List<Button> LevelButtons = new List<Button>();
    public GameObject SniperLevelParent;
    public GameObject FPSLevelParent;
    public Sprite Locked;
    public Sprite Unlocked;
    public AudioClip typingSound;
    public AudioSource AudioManager;
    public string currentSubmenu = "LevelSelection";
    public CanvasGroup[] Submenues;
    bool canShowMenu;
    CanvasGroup CurrentSubmenuCG;
    public string SceneName = string.Empty;
    /// <summary>
    /// Zero-based; shown to the player plus one.
    /// </summary>
    int currentLevel = 0;
    // Use this for initialization
    void Start()
    {
        // WaitForSeconds in the typing coroutine runs on scaled time, so it needs timeScale 1.
        Time.timeScale = 1;
        OpenMenu("MainMenu");
        // Only missing keys are written, so saved progress survives. The defaults are two
        // missions, level and mission 0, and one unlocked level each for missions 0 and 1.
        if(!PlayerPrefs.HasKey("TotalMissions"))
        {
            PlayerPrefs.SetInt("TotalMissions",2);
        }
        if (!PlayerPrefs.HasKey("SelectedLevel"))
        {
            PlayerPrefs.SetInt("SelectedLevel", 0);
        }
        if (!PlayerPrefs.HasKey("SelectedMission"))
        {
            PlayerPrefs.SetInt("SelectedMission", 0);
        }

        // Because the key holds the mission name, renaming a mission in GameData makes its unlock
        // count start over.
        if (!PlayerPrefs.HasKey("TotalLevels_"+GameData.Instance.getSelectedMission(0).getName()))
        {
            PlayerPrefs.SetInt("TotalLevels_" + GameData.Instance.getSelectedMission(0).getName(), 1);
        }

        if (!PlayerPrefs.HasKey("TotalLevels_" + GameData.Instance.getSelectedMission(1).getName()))
        {
            PlayerPrefs.SetInt("TotalLevels_" + GameData.Instance.getSelectedMission(1).getName(), 1);
        }

        
        if (lansaLor.Ads.AdsManager.Instance)
        {
            lansaLor.Ads.AdsManager.Instance.setCanvasParent(canvasObjRef);
        }
    }

    void UpdateLevelsUI()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            // Buttons below the unlocked count are white and the rest grey; e.g. a count of 3
            // gives white buttons 0–2. Only the colour changes, and SelectLevel enforces the lock.
            if (i < PlayerPrefs.GetInt("TotalLevels_" + GameData.Instance.getSelectedMission(PlayerPrefs.GetInt("SelectedMission")).getName()))
            {
                LevelButtons[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                LevelButtons[i].GetComponent<Image>().color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Shows the one-based level and its reward, then adds one character every typingSpeed seconds;
    /// e.g. 20 characters at 0.5 s take 10 s. The typing sound is stopped before each click so the
    /// clicks never overlap.
    /// </summary>
    IEnumerator typeMyMessage(string _message, bool isLocked)
    {
        DescriptionTxt.text = string.Empty;
        LevelTxt.text = "Level: " + (currentLevel + 1);
        RewardTxt.text = GameData.Instance.getSelectedLevel(PlayerPrefs.GetInt("SelectedMission"), currentLevel).getReward().ToString();
        foreach (var item in _message)
        {
            DescriptionTxt.text += item;
            if (AudioManager != null)
            {
                AudioManager.Stop();
                AudioManager.PlayOneShot(typingSound);
            }
            yield return new WaitForSeconds(typingSpeed);
        }
        // Ends every coroutine on this component, this one included.
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {
        if (canChange)
        {
            // Comparing with exactly 1 works because MoveTowards lands on its target; at
            // changeSpeed 2, a fade from 0 takes 0.5 s.
            if (CurrentMenuCG.alpha != 1f)
            {
                CurrentMenuCG.alpha = Mathf.MoveTowards(CurrentMenuCG.alpha, 1f, Time.deltaTime * changeSpeed);
            }
            else
            {
                CurrentMenuCG.interactable = true;
                CurrentMenuCG.blocksRaycasts = true;
                canChange = false;
            }
        }
        if (canShowMenu)
        {
            if (CurrentSubmenuCG.alpha != 1f)
            {
                CurrentSubmenuCG.alpha = Mathf.MoveTowards(CurrentSubmenuCG.alpha, 1f, Time.deltaTime * changeSpeed);
            }
            else
            {
                CurrentSubmenuCG.interactable = true;
                CurrentSubmenuCG.blocksRaycasts = true;
                canShowMenu = false;
            }
        }
    }

    public void OpenMenu(string Name)
    {
        // Every non-matching menu is hidden at once; the matching one keeps its alpha and fades
        // in. If no name matches, all menus are hidden and currentMenu keeps its old value.
        foreach (var item in Menues)
        {
            if (item.gameObject.name == Name)
            {
                currentMenu = Name;
                CurrentMenuCG = item;
                canChange = true;
                
            }
            else
            {
                item.alpha = 0f;
                item.interactable = false;
                item.blocksRaycasts = false;
            }
        }
        if (currentMenu.Equals("Settings")|| currentMenu.Equals("ExitMenu")|| currentMenu.Equals("MoreGames"))
        {
            lansaLor.Ads.AdsManager.Instance.OnSettingScreen();
        }
        // Sends an analytics event named after the current menu on every call.
        lansaLor.Ads.AdsManager.Instance.UpdateAnalytics(currentMenu);
    }

    public void OpenSubmenu(string Name)
    {
        foreach (var item in Submenues)
        {
            if (item.gameObject.name == Name)
            {
                currentSubmenu = Name;
                CurrentSubmenuCG = item;
                canShowMenu = true;
            }
            else
            {
                item.alpha = 0f;
                item.interactable = false;
                item.blocksRaycasts = false;
            }
        }
    }

    public void Back()
    {
        // Maps each menu to its parent; MainMenu leads to ExitMenu. Menus not listed here do
        // nothing.
        switch (currentMenu)
        {
            case "ExitMenu":
                OpenMenu("MainMenu");
                break;
            case "MainMenu":
                OpenMenu("ExitMenu");
                break;
            case "MissionSelection":
                OpenMenu("MainMenu");
                break;
            case "LevelSelection":
                OpenMenu("MissionSelection");
                break;
            case "Settings":
                OpenMenu("MainMenu");
                break;
            case "MoreGames":
                OpenMenu("MainMenu");
                break;
            case "Store":
                // In the store, Back first returns to the categories submenu and only leaves for
                // the main menu from there.
                StoreUIManager storeUIManager = FindObjectOfType<StoreUIManager>();
                if (storeUIManager.currentSubmenu == "Categories")
                {
                    OpenMenu("MainMenu");
                }
                else
                {
                    storeUIManager.OpenSubmenu("Categories");
                }
                break;
        }
    }

    public void PlayGame()
    {
        SceneName = "Gameplay";
        // The Gameplay scene is loaded through AdsManager's loading screen, not directly.
        lansaLor.Ads.AdsManager.Instance.showLoading(SceneName);
    }

    public void SelectMission(int m)
    {
        // m must be below TotalMissions. The order matters: SelectedMission is saved before
        // SelectLevel reads it, and LevelButtons is rebuilt from the sniper parent for mission 0,
        // or the FPS parent otherwise, before UpdateLevelsUI colours it.
        if(m < PlayerPrefs.GetInt("TotalMissions"))
        {
            PlayerPrefs.SetInt("SelectedMission", m);
            MissionTitleTxt.text = GameData.Instance.getSelectedMission(m).getName();
            MissionDescriptionTxt.text = GameData.Instance.getSelectedMission(m).getDescription();
            LevelButtons.Clear();
            if (m == 0)
            {
                for (int i = 0; i < SniperLevelParent.transform.childCount; i++)
                {
                    LevelButtons.Add(SniperLevelParent.transform.GetChild(i).gameObject.GetComponent<Button>());
                }
            }
            else
            {
                for (int i = 0; i < FPSLevelParent.transform.childCount; i++)
                {
                    LevelButtons.Add(FPSLevelParent.transform.GetChild(i).gameObject.GetComponent<Button>());
                }
            }
            UpdateLevelsUI();
            // Selects the highest unlocked level, count minus one; e.g. 3 unlocked gives level 2.
            SelectLevel(PlayerPrefs.GetInt("TotalLevels_" + GameData.Instance.getSelectedMission(m).getName()) - 1);
            OpenMenu("LevelSelection");
            // Submenues must line up by index with the mission numbers.
            OpenSubmenu(Submenues[m].gameObject.name);
        }else
        {
            OpenSubmenu(string.Empty);
            lansaLor.Ads.AdsManager.Instance.ShowDialogueBox("Sorry!", "You have to completed previous mission", "OK", "Accept");

        }
    }

    public void SelectLevel(int lvl)
    {
        currentLevel = lvl;
        // A level is open when its index is below the mission's unlocked count; e.g. count 1
        // allows only level 0.
        if(lvl < PlayerPrefs.GetInt("TotalLevels_" + GameData.Instance.getSelectedMission(PlayerPrefs.GetInt("SelectedMission")).getName()))
        {
            PlayerPrefs.SetInt("SelectedLevel", lvl);

            levelDescription = GameData.Instance.getSelectedLevel(PlayerPrefs.GetInt("SelectedMission"), lvl).getObjective();
            // Any running typing is stopped first, so only one description types at a time.
            StopAllCoroutines();
            StartCoroutine(typeMyMessage(levelDescription, true));
        }
        else
        {
            lansaLor.Ads.AdsManager.Instance.ShowDialogueBox("Sorry!", "You have to completed previous Level", "OK", "Accept");
        }
    }

    public void quitApplication()
    {
        Application.Quit();
    }

    public void OnButtonClick(string typeOfButton)
    {
        // Strings that match no branch do nothing; "Rateus" builds the store page from
        // Application.identifier.
        if(typeOfButton.Equals("Share"))
        {
            lansaLor.Ads.AdsManager.Instance.Share();
        }
        else if(typeOfButton.Equals("MoreGames"))
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
        }
        else if(typeOfButton.Equals("Rateus"))
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
        }
        else if(typeOfButton.Equals("Privacy"))
        {
            Application.OpenURL("https://examplegames.example/privacy-policy/");
        }

    }
}
