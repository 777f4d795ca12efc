/*
 * Holds static daily-award state (a validity flag plus VIP and normal day counters) and an
 * awardItem struct whose four values are set only by its constructor and read through getters. A
 * default awardItem has a null name, zero count and day, and false.
 */
using LitJson;
using UnityEngine;

public class LDDailyAwards
{
    private static bool valid = false;
    public static int currentVIPDay = 0;
    public static int currentNormalDay = 0;

    public static bool Valid
    {
        set { valid = value; }
        get { return valid; }
    }

    public struct awardItem
    {
        string itemName;
        int count;
        bool isTodayAward;
        int day;

        public awardItem(string _itemName, int _count, bool _isTodayAward, int _day)
        {
            itemName = _itemName;
            count = _count;
            isTodayAward = _isTodayAward;
            day = _day;
        }

        public string getItemName()
        {
            return itemName;
        }

        public int getCount()
        {
            return count;
        }

        public bool getIsTodayAward()
        {
            return isTodayAward;
        }

        public int getDay()
        {
            return day;
        }

    }
}
