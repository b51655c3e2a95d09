/*
 * Holds the two button labels of the not-enough-money panel and lets callers set the watch-video
 * and purchase texts separately.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MI_StoreSub_NoEnoughMoney : MonoBehaviour
{
    public TextMeshProUGUI txtButtonWatchVideo;
    public TextMeshProUGUI txtButtonPurchase;

    public void SetButtonWatchVideoText(string text)
    {
		Debug.Log ("MI_StoreSub_NoEnoughMoney=============>");
        txtButtonWatchVideo.text = text;
    }
    public void SetButtonPurchaseText(string text)
    {
        txtButtonPurchase.text = text;
    }
}
