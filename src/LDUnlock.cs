/*
 * Decides whether a new world or character is free or costs diamonds, and carries out the
 * purchase. BuyWorld and BuyCharacter compare the saved world and character counts with play
 * counters kept in PlayerPrefs. When payment is due, they set cost and buyType, fill the prompt
 * and tween to costPanel. SpendDiamond then creates the world or profile, or opens the diamond
 * shop with a first-purchase note. CreateProfile creates the character, loads the scene and
 * charges cost.
 */
using UnityEngine;
using System.IO;
using System.Linq;

public class LDUnlock : MonoBehaviour 
{
	public UIButtonTween ubt, ubtNewGame;
    public UIButtonTween ubtCharactor;
    public GameObject costPanel;
    public GameObject newGamePanel;
    public GameObject newCharacterPanel;
    public WorldManager worldManager;
    public UILabel des;
    public GameObject inventoryScript;
    public GameObject buyDiamondPanel;
    public MenuActions menuActions;
    public UILabel errorLabel,charNameLable;
    public UILabel uidLable;
	
	public int cost;
	private int buyType;//0:World 1:character
	public static LDUnlock instance;

    public GameObject failurePanel;
    public UILabel FP_des,Des;

	// Use this for initialization
	void Start () 
	{
		instance=this; 
		uidLable.text = LDUtil.UsrID;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	//创建世界
	private void BuyWorld()//创建世界
	{
		int worldplayed=worldManager.List().Count;
		int newchar=CharPrefs.GetCharacters().ToArray().Length-worldManager.List().Count;
		// When there are more characters than worlds, the character counter resets and the world
		// counter takes the character count.
		if(newchar>0)
		{
			playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_CharacterNum,0);//人物的游戏次数清零
			playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_WorldNum,CharPrefs.GetCharacters().ToArray().Length);
		}

		//向PlayerPref中查询已创建的回合数
		int worldnumber = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_WorldNum, worldplayed);//第几次游戏
		// Payment starts from the second saved world. With 2 worlds and a stored count of 2, cost
		// is 100. With 0 or 1 world it is free.
		if(worldplayed>1 && worldplayed >= worldnumber)
		{
			ubt.tweenTarget = costPanel;
			switch(worldnumber)
			{
			case 1:
				cost=50;	break;
			case 2:
				cost=100;	break;
			case 3:
				cost=200;	break;
			case 4:
				cost=500;	break;
			case 5:
				cost=1000;	break;
			default:
				cost=1500;	break;
			}

			buyType=0;
			// Worlds and characters share the same prompt key, and the appended word tells them
			// apart.
			des.text=string.Format(T.translate(SheetTitle.System,"Whether to {0}unlock the world spend diamonds"),cost)+T.translate(SheetTitle.System,"World");
			ubt.Play(true);	
		}
		else
		{
			cost=0;
			menuActions.createWorld(cost);
		}
	}

	private void SpendDiamond()
	{
		// A balance equal to cost counts as enough.
		if(DiamondManager.value>=cost)
		{
			if(buyType==0)
			{
				menuActions.createWorld(cost);
			}
			else
			{
				CreateProfile(cost);
			}
		}
		else
		{
			MenuBuyDiamond.Instance.Init(cost);
			int _firstPurchaseCount=playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase,0);
			FP_des.text=string.Empty;
			// Only a cost of 100, or one from 500 to 999, gets a first-purchase note. Digit 0 of
			// the stored value tracks the first bonus and digit 1 the second.
			if(cost==100)
			{
				if(_firstPurchaseCount%2==0)
				{
					FP_des.gameObject.SetActive(true);
					FP_des.text="首次购买另赠"+100+"钻石";
					// Des moves up to make room for the note, and moves down when the note hides.
					Des.transform.localPosition=new Vector3(0,30,0);
				}
				else
				{
					FP_des.gameObject.SetActive(false);
					Des.transform.localPosition=new Vector3(0,7.5f,0);
					FP_des.text=string.Empty;
				}
			}
			if(cost>=500&&cost<1000)
			{
				if(_firstPurchaseCount/10%2==0)
				{
					FP_des.gameObject.SetActive(true);
					FP_des.text="首次购买另赠"+700+"钻石";
					Des.transform.localPosition=new Vector3(0,30,0);
				}
				else
				{
					FP_des.gameObject.SetActive(false);
					Des.transform.localPosition=new Vector3(0,7.5f,0);
					FP_des.text=string.Empty;
				}
			}
		}
	}

	// 创建人物
	public void CreateProfile(int cost)
	{
		try {
			CharPrefs.Create(charNameLable.text);
			PlayerPrefs.SetString("DefaultCharacter",charNameLable.text);
			Debug.Log("Saved default profile with name: " + PlayerPrefs.GetString("DefaultCharacter"));
			menuActions.LoadPlayScene();
			
		}catch(System.Exception e) 
		{
			// On failure, nothing is charged and no counter changes, but the scene still loads.
			Debug.LogError(e);
			ubtNewGame.Play(true);
			menuActions.LoadPlayScene();
			return;
		}
		int times=playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_CharacterNum, 0);//游戏的次数
		playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_CharacterNum,++times);
		// Diamonds are spent only after creation succeeds. The counter is incremented first, for
		// example from 2 to 3, and the new value labels the economy record.
		DiamondManager.Spend(cost);
		LDReYun.GameSetEconomy("角色:"+times,1,cost);
		PlayerPrefs.Save();
	}

	// 角色解锁
	private void BuyCharacter()
	{
		// Empty names and names the filter flags are rejected before any count is checked.
		if(string.IsNullOrEmpty(charNameLable.text)||FilterHelper.Instance.IsStFilter(charNameLable.text)){
			errorLabel.text=T.UI("名称不可用",new object[1]{charNameLable.text});
			return;
		}
		if(File.Exists(CharPrefs.GetCharPath(charNameLable.text)))
		{
			errorLabel.text=T.UI("Character: [FF0000]{0}[-], already exists!",new object[1]{charNameLable.text});
			return;
		}
		int worldplayed=worldManager.List().Count;//玩过几次
		int times=playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_WorldNum, worldplayed);//共进行了几次游戏

        int newworld=CharPrefs.GetCharacters().ToArray().Length-worldManager.List().Count;
		if(newworld>0)
		{
			playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_CharacterNum,0);//互动的游戏次数
		}
		int charNumber=playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_CharacterNum, 0);//游戏的次数
		// Payment starts once there are at least two characters and their count reaches times plus
		// charNumber. For example, 3 characters with times 2 and charNumber 1 cost 100.
		if(CharPrefs.GetCharacters().ToArray().Length>1 && CharPrefs.GetCharacters().ToArray().Length >= times+charNumber)
		{

			ubt.tweenTarget = costPanel;
			switch(times)
			{
			case 1:
				cost=50;	break;
			case 2:
				cost=100;	break;
			case 3:
				cost=200;	break;
			case 4:
				cost=500;	break;
			case 5:
				cost=1000;	break;
			default:
				cost=1500;	break;
			}
			buyType=1;
			des.text=string.Format(T.translate(SheetTitle.System,"Whether to {0}unlock the world spend diamonds"),cost)+T.translate(SheetTitle.System,"role");
			ubt.Play(true);	
			ubtCharactor.Play(true);
		}
		else
		{
			print(newCharacterPanel.gameObject);
			// The free path sends a cost of 0 to newCharacterPanel's CreateProfile.
			newCharacterPanel.SendMessage("CreateProfile", 0);

		}
	}

}
