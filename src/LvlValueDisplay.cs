using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LvlValueDisplay : MonoBehaviour
{
    public Experience stat;
    private UILabel label;
    public float adjust = 30;

    public int maxCount = 10;

    // Use this for initialization
    void Start()
	{
        label = GetComponent<UILabel>();
        stat.OnLevelUp += UpdateLevel;
        UpdateLevel(stat.curLvl);
	}

    void UpdateLevel(int curLvl)
    {
        // curLvl is zero-based, so level 0 shows as "1"; shown levels below 10 get a leading space
        // to keep the width steady.
        label.text = (curLvl < 9 ? " " : string.Empty) + (curLvl + 1).ToString();
    }
}
