/*
 * Fills one daily award slot from an item record and marks it by claim state. Init copies the
 * item's name, stack count, icon and colour into the labels and sprite, then hands the item to the
 * click handler. The result code selects the slot's look: 0 is unclaimed, 1 and -1 show a marker
 * sprite. A "VIP" tip switches the slot from the scale pulse to the VIP sprite fade.
 */
using UnityEngine;

public class AwardItem : MonoBehaviour
{
    public UISlicedSprite icon;
    public UILabel count;
    public string enName;
    public UILabel itemName;

    public RecipeItemClick itemClick;
    public InvGameItem gameItem;
    public bool isTodayAward;
    public UISprite reciveIcon;

    public int today;

    public UILabel tip;

    public TweenScale scale;

	public UISprite vipSprite;
	public TweenAlpha vipTweenAlpha;

    public void Init(InvGameItem _gameItem, bool _isTodayAward, int result, int _day,string _tip)
    {
        this.gameItem = _gameItem;
        this.enName = gameItem.name;
        this.itemName.text = gameItem.itemName;
        // A stack of one shows no number, so only real stacks carry a count.
        this.count.text = gameItem.stackCount == 1 ? string.Empty : gameItem.stackCount.ToString();
        this.icon.atlas = gameItem.iconAtlas;
        this.icon.spriteName = gameItem.iconName;
        this.icon.color = gameItem.color;

        this.isTodayAward = _isTodayAward;

        // This changes the caller's item object itself, so the scaled count stays on it after Init
        // returns; for example, count 2 with durability 3 becomes 6.
        _gameItem.count *= _gameItem.durability;

        itemClick.PassItem(gameItem, gameItem.color, null, false);

        today = _day;

        this.tip.text = _tip;

        // The pulse starts off and is only turned back on by the 0 case below, so a reused slot
        // never keeps pulsing after it is claimed.
        scale.enabled = false;
		
        switch (result)
        {
            case 0:
                reciveIcon.enabled = false;
                // The scale pulse and the VIP fade exclude each other: a "VIP" tip gets the fade
                // and never the pulse, even for today's award.
                if (_isTodayAward && !_tip.Equals("VIP"))
                {
                    scale.Play(true);
                }
				if(vipSprite != null && _tip.Equals("VIP"))
				{
					vipSprite.enabled = true;
					vipTweenAlpha.Play(true);
				}
                break;
            case 1:
                // Cases 1 and -1 differ only in the marker sprite name; both stop the pulse and
                // hide the VIP sprite where one exists.
                reciveIcon.enabled = true;
                reciveIcon.spriteName = "xuanzhong";
                scale.enabled = false;
				if(vipSprite != null)
				{
					vipSprite.enabled = false;
					vipTweenAlpha.enabled = false;
				}
                break;
            case -1:
                reciveIcon.enabled = true;
                reciveIcon.spriteName = "cha";
                scale.enabled = false;
				if(vipSprite != null)
				{
					vipSprite.enabled = false;
					vipTweenAlpha.enabled = false;
				}
                break;
            default:
                break;
        }
    }
}
