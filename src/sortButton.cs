/*
 * Switches the bundle tabs according to whether the new-player bundle was claimed, a fact
 * LoadGiftItem.Click stores in PlayerPrefs, and reports that fact back to LoadGiftItem.init.
 */
using UnityEngine;

public class sortButton : MonoBehaviour
{
    public GameObject xinshouGift;
    public UIGrid grid;
    public UICheckbox gift1Box;
    public UICheckbox gift2Box;
    public GameObject gift8;
    void OnEnable()
    {
    }
    void InitPosition()
    {
        
    }
    public bool respwan()
    {
        // A missing key reads as an empty string, so this stays false until Click writes "true".
        bool isTrue = (PlayerPrefs.GetString("isTrue").Equals("true"));
        if (isTrue)
        {
            xinshouGift.SetActive(false);
            gift2Box.isChecked = true;
            gift2Box.gameObject.SetActive(true);
        }
        else
        {
            xinshouGift.SetActive(true);
            gift1Box.isChecked = true;
        }
        grid.repositionNow = true;
        return isTrue;

    }

}
