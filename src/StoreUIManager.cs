/*
 * Shows one store submenu at a time, plus the saved cash. OpenSubmenu hides every other submenu at
 * once and marks the named one. Update then raises that submenu's alpha by changeSpeed per second,
 * and only when alpha reaches 1 makes it interactive and stops. UpdateCash adds the amount to the
 * PlayerPrefs total and shows the sum; Start calls it with 0 to show the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store menu controller. It fades one store submenu in, as UIManager does, and shows the saved
/// cash (PlayerPrefs "Cash").
/// </summary>
public class StoreUIManager : MonoBehaviour
{
    public string currentSubmenu = "Categories";
    public CanvasGroup[] Submenues;
    public float changeSpeed = 2f;
    public Text CashTxt;
    bool canShowMenu;
    CanvasGroup CurrentSubmenuCG;

    void Start()
    {
        UpdateCash(0);
    }

    void Update()
    {
        if (canShowMenu)
        {
            if (CurrentSubmenuCG.alpha != 1f)
            {
                // At changeSpeed 2, a fade from 0 takes half a second. MoveTowards lands exactly
                // on 1, so the test above ends the fade.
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

    public void OpenSubmenu(string Name)
    {
        foreach (var item in Submenues)
        {
            if (item.gameObject.name == Name)
            {
                // The chosen submenu keeps its current alpha, so its fade starts from there. An
                // unknown name hides every submenu and leaves any running fade going.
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

    public void UpdateCash(int amount)
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + amount);
        CashTxt.text = PlayerPrefs.GetInt("Cash").ToString();
    }
}
