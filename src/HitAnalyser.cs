using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last killing hit, e.g. "Head Shot 23".
/// </summary>
public class HitAnalyser : MonoBehaviour
{
    public Text HitTxt;

    public void OnSetHit(string hit, int number)
    {
        HitTxt.text = hit + " " + number;
    }
}
