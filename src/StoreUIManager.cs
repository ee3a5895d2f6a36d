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
    CanvasGroup CCG;

    void Start()
    {
        UpdateCash(0);
    }

    void Update()
    {
        if (canShowMenu)
        {
            if (CCG.alpha != 1f)
            {
                CCG.alpha = Mathf.MoveTowards(CCG.alpha, 1f, Time.deltaTime * changeSpeed);
            }
            else
            {
                CCG.interactable = true;
                CCG.blocksRaycasts = true;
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
                currentSubmenu = Name;
                CCG = item;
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
