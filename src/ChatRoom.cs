/*
 * Runs the in-game chat panel on top of the Gotye chat API. The flow is slide-open, then connect
 * or log in, then require a nickname, then send. Text sent through MesManage arrives in GetMessage
 * as "nick:text". GetMessage colours it into the text list and can also spawn it as a scrolling
 * bullet comment. A shared counter keeps a five-second cooldown between messages. A repeating
 * timer posts a tip every 300 seconds, drawn from a pool chosen by the player's level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ChatRoom : BaseWindow
{
	private StringBuilder stringBuilder = new StringBuilder();

	private bool isChatShow;

	public GameObject switchBtn;
	public TweenRotation switchBtnTr;
	public Collider switchBtnCollider;

	public GameObject chatRoom;
	public TweenPosition chatRoomTp;

	public UITextList textList;

	public GameObject inputParent;
	public UIInput uiInputLabel;
	public GameObject submitBtn;

	public GameObject fayanBtn;
	public GameObject danmuBtn;

	/// <summary>
	/// Seconds elapsed in the current send cooldown; 0 means sending is allowed. waitingSend sets
	/// it and puts it back to 0.
	/// </summary>
	private int tempTime;
	private int maxWaitTime = 5;

	private MesManage mesManage = new MesManage();

    #region V2.3新增
    public MyKeyBoard keyBoard;
    #endregion

	public SYDAVELInit sydavel;

	public GameObject changeNamePanel;
	public GameObject nickNameOKBtn;
	public GameObject nickNameCancelBtn;
	public GameObject randomNameBtn;
	public UILabel nickNameInput;

    private static ChatRoom _instance;
    public static ChatRoom Instance
    {
        get { return _instance; }
    }

    private DictionaryManager _dictionaryManager = new DictionaryManager();

	public bool isOpenDm;
	public GameObject dmObject;
	public UISprite dmSprite;
	public Transform dmParent;
	private UIPanel dmParentPanel;

	/// <summary>
	/// Set on the first toggle so the slide tween's start and end are captured only once, from the
	/// panel's starting position.
	/// </summary>
	private bool Adaption;

    void Awake()
    {
        UIEventListener.Get(switchBtn).onClick = new UIEventListener.VoidDelegate(switchBtnClick);
        UIEventListener.Get(textList.gameObject).onDrag = new UIEventListener.VectorDelegate(contentDrag);
        UIEventListener.Get(submitBtn).onClick = new UIEventListener.VoidDelegate(submitBtnClick);
        UIEventListener.Get(fayanBtn).onClick = new UIEventListener.VoidDelegate(fayanBtnClick);
		UIEventListener.Get(danmuBtn).onClick = new UIEventListener.VoidDelegate(danmuBtnClick);
        UIEventListener.Get(nickNameOKBtn).onClick = new UIEventListener.VoidDelegate(nickNameOKBtnClick);
        UIEventListener.Get(nickNameCancelBtn).onClick = new UIEventListener.VoidDelegate(nickNameCancelBtnClick);
        UIEventListener.Get(randomNameBtn).onClick = new UIEventListener.VoidDelegate(randomNickNameBtnClick);

        #region V2.3新增
        keyBoard._onFinished = new MyKeyBoard.onFinished(finishKeyBoard);
        #endregion

        _instance = this;

		sydavel.Init();
    }

    void Start()
    {
        chatRoomTp.onFinished = finishTween;

		dmParentPanel = dmParent.GetComponent<UIPanel>();

		// The first tip shows at once, then one every 300 seconds.
		InvokeRepeating("SendTip", 0, 300);
    }

    /// <summary>
    /// Returns true only when the client is online and a nickname is already stored. Otherwise it
    /// either opens the nickname panel or tries to log in, and the caller must not open the
    /// keyboard.
    /// </summary>
    public bool fayan()
    {
        if (GameMain.api.IsOnLine() == 1)
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("nNickName")))
            {
				// With no stored nickname, the game GUI is closed before the rename panel is
				// shown. A saved nickname from gameChangeNickName is what later lets this return
				// true.
				Inventory.Instance.KillGUI();
                showChangeName();
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (!LDUtil.HasNet())
            {
                Notify.Notification("聊天室需要连接网络", Color.red, 2f);
            }
            else
            {
                Notify.Notification("正在连接服务器", Color.red, 2f);
                GameMain.api.Login(LDUtil.UsrID, string.Empty);
            }
        }
        return false;
    }

    private void SendMes()
    {
        mesManage.Send(uiInputLabel.text);
        inputParent.SetActive(false);
        // Starts the cooldown that fayanBtnClick checks before allowing another message.
        StartCoroutine(waitingSend());
    }

	private void createDM(string text,Vector3 v3,string color)
	{
		GameObject go = Instantiate(dmObject) as GameObject;
		DM dmScript = go.GetComponent<DM>();
		dmScript.Init(text,color);
		go.transform.parent = dmParent;
		go.transform.localPosition = v3;
		// The clone is reparented under dmParent, so the prefab's local scale is copied back to
		// keep its size.
		go.transform.localScale = dmObject.transform.localScale;
	}

    public void showChangeName()
    {
		nickNameInput.text = _dictionaryManager.getRandomName();
		changeNamePanel.SetActive(true);
    }

    /// <summary>
    /// Splits the raw text at its first colon, which MesManage.Send puts after the sender's
    /// nickname. Text with no colon is dropped. For "abc:hi", the separator is 3, the nickname is
    /// "abc" and the text is ":hi" with the colon kept. The bullet comment then uses "hi".
    /// </summary>
    internal void GetMessage(string name, gotye.GotyeMessage message)
    {
		string raw = message.Text;
		int separator = string.IsNullOrEmpty(raw) ? -1 : raw.IndexOf(':');
		if (separator < 0)
		{
			return;
		}
        // The builder field is reused for every message, so it is emptied first.
        stringBuilder.Remove(0, stringBuilder.Length);
		string nickName = NGUITools.StripSymbols(raw.Substring(0,separator));
		string text = NGUITools.StripSymbols(raw.Substring(separator));
        stringBuilder.Append("[ADD8E6]");
		stringBuilder.Append(nickName);
        stringBuilder.Append("[-]");
        stringBuilder.Append("[D1D1D1]");
		stringBuilder.Append(text);
		stringBuilder.Append("[-]");
		textList.Add(stringBuilder.ToString());

		if(isOpenDm)
		{
			// Bullet comments start at x 440 with a random whole-number height between -200 and
			// 200, then DMMove slides them left.
			createDM(text.Substring(1),new Vector3(440,Random.Range(200,-200),0),_dictionaryManager.getRandomColor());
		}
    }

    #region Ui事件
    private void switchBtnClick(GameObject go)
    {
		// Only the first click captures the panel's current position as the start and 275 units to
		// the right as the end. Later clicks reuse these, so the slide does not drift.
		if(!Adaption)
		{
			Adaption = !Adaption;

			chatRoomTp.from = chatRoom.transform.localPosition;
			chatRoomTp.to = chatRoom.transform.localPosition + new Vector3(275,0,0);
		}


        if (isChatShow)
        {
            switchBtnTr.Play(false);
            chatRoomTp.Play(false);
            // Clicks are blocked while the tween runs; finishTween turns the collider back on when
            // it ends.
            switchBtnCollider.enabled = false;
        }
        else
        {
			switchBtnTr.Play(true);             
			chatRoomTp.Play(true);              
			switchBtnCollider.enabled = false;

            if (!LDUtil.HasNet())
            {
                Notify.Notification("聊天室需要连接网络", Color.red, 2f);
            }
            else
            {
                if (GameMain.api.IsOnLine() != 1)
                {
                    GameMain.api.Login(LDUtil.UsrID, string.Empty);
                }
            }
        }
        // The open/closed flag flips on every click, whatever the network or login state is.
        isChatShow = !isChatShow;
    }

    private void submitBtnClick(GameObject go)
    {
		if(!string.IsNullOrEmpty(uiInputLabel.text))
		{
			SendMes();
			uiInputLabel.text = string.Empty;
			uiInputLabel.selected = false;
		}	
    }

    private void fayanBtnClick(GameObject go)
    {
        if (tempTime == 0)
        {
            #region 发言
            bool initSuccess = fayan();
            if (initSuccess)
            {
                keyBoard.SetFocus();
            }
            #endregion
        }
        else
        {
            // Shows the seconds left. Just after a send, tempTime is 1, so this reads 5 - 1 + 1 =
            // 5 seconds.
            textList.Add(string.Format("[FF4500]请等待{0}秒[-]",maxWaitTime - tempTime + 1));
        }
    }

	private void danmuBtnClick(GameObject go)
	{
		isOpenDm = !isOpenDm;
		// The danmaku panel is disabled as a whole when turned off, which hides bullet comments
		// already on screen.
		dmParentPanel.enabled = isOpenDm;
		dmSprite.spriteName = isOpenDm ? "danmu1" : "danmu2";
	}

	private void contentDrag(GameObject go, Vector2 delta)
	{
		Debug.Log(delta.y);
		// Scroll amount is the inverse of the vertical drag, scaled by frame time and 0.6, so
		// dragging up scrolls the list the other way.
		textList.OnScroll(-delta.y * Time.deltaTime * 0.6f);
	}
    #endregion

    #region 昵称名字
    #region Ui事件

    private void nickNameOKBtnClick(GameObject go)
    {
        if (string.IsNullOrEmpty(nickNameInput.text))
        {
            Notify.Notification("请输入昵称", Color.red, 1f);
            return;
        }

        string name = nickNameInput.text;
        int nameLength = 0;

        // Length is weighted: each character in the CJK range U+4E00 to U+9FBB counts 2, anything
        // else counts 1. So "ab" plus two such characters is 2 + 4 = 6, within the limit of 10.
        for (int i = 0; i < name.Length; i++)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(name[i].ToString(), "[\\u4e00-\\u9fbb]+$"))
            {
                nameLength = nameLength + 2;
            }
            else
            {
                nameLength = nameLength + 1;
            }
        }

        if (nameLength > 10)
        {
            Notify.Notification("请少于5个汉字或者10个非汉字", Color.red, 2f);
            return;
        }

        gotye.GotyeUser user = GameMain.api.GetLoginUser();
		user.NickName = nickNameInput.text;
        // The result arrives later through sydavelChangeNickName, where code 1 means the name was
        // accepted.
        gotye.GotyeStatusCode statusCode = GameMain.api.ReqModifyUserInfo(user, string.Empty);
    }

    private void nickNameCancelBtnClick(GameObject go)
    {
        Inventory.Instance.GameMode();
    }

    private void randomNickNameBtnClick(GameObject go)
    {
        nickNameInput.text = _dictionaryManager.getRandomName();
    }
    #endregion

    public void finishTween(UITweener tw)
    {
        switchBtnCollider.enabled = true;
    }

    public void sydavelChangeNickName(int code)
    {
        switch (code)
        {
            case 1:
                // When the chat server accepts the name, it is also sent to the game server, and
                // gameChangeNickName handles that reply.
                LDUtil.instance.changeNickName(nickNameInput.text, gameChangeNickName);
                break;
            default:
                // A rejected name is replaced with a fresh random one, so the player can try again
                // at once.
                nickNameInput.text = _dictionaryManager.getRandomName();
                Notify.Notification("昵称不合法", Color.red, 1f);
                break;
        }
    }
    #endregion

    #region 新增聊天室键盘
    private void finishKeyBoard(string result)
    {
        if (!string.IsNullOrEmpty(result))
        {
            // Unlike SendMes, this path does not hide the input area, but it still starts the same
            // cooldown.
            mesManage.Send(result);
            StartCoroutine(waitingSend());
        }
    }

    public void gameChangeNickName(int code)
    {
        switch (code)
        {
            case 1:
				gotye.GotyeUser user = GameMain.api.GetLoginUser();
                // Saving the nickname here is what makes fayan pass from now on and skip the
                // rename panel.
                PlayerPrefs.SetString("nNickName", user.NickName);
                PlayerPrefs.Save();
				Notify.Notification("欢迎加入," + user.NickName, Color.green, 3f);
                break;
            default:
			    nickNameInput.text = _dictionaryManager.getRandomName();
                break;
        }
    }
	#endregion

	private IEnumerator waitingSend()
	{
		// Adds one per second until it reaches maxWaitTime, so a send blocks further sends for
		// about five seconds.
		while(tempTime < maxWaitTime)
		{
			tempTime ++;

			yield return new WaitForSeconds(1f);
		}

		tempTime = 0;
	}

	#region 提示
	/// <summary>
	/// Static, so the last level band is shared by every ChatRoom instance.
	/// </summary>
	private static int m_lastState = -1;
	List<string> m_listGMmessage = new List<string>();
	private void SendTip()
	{
		int curLvl = CharPrefs.Current().GetInt("Current Level");

		string initgmmessage = string.Empty;

		Vector3 pos = new Vector3(440,180,0);

		initgmmessage = GetGMmessage(curLvl);

		textList.Add("[FF4500]小提示: [FF4500]" + initgmmessage);
	}

	private string GetGMmessage(int _curLvl)
	{
		string result = string.Empty;
		
		// Level bands: 30 or below, negatives included, is 0; 31 to 40 is 1; above 40 is 2. For
		// example, level 35 gives band 1.
		int curState = 0;
		
		if (_curLvl < 0)
		{
			curState = 0;
		}
		else if (_curLvl <= 30)
		{
			curState = 0;
		}
		else if (_curLvl <= 40)
		{
			curState = 1;
		}
		else if (_curLvl > 40)
		{
			curState = 2;
		}
		
		// A band change throws away what remains of the old pool, so the next tip comes from the
		// new band's list.
		if (m_lastState != curState)
		{
			m_listGMmessage.Clear();
		}

		if (m_listGMmessage.Count != 0)
		{
			int index = UnityEngine.Random.Range(0, m_listGMmessage.Count);
			
			result = m_listGMmessage[index];
			
			// Tips are drawn without replacement, so each one in a pool shows once before the pool
			// is refilled from the band's source list.
			m_listGMmessage.RemoveAt(index);
		}
		else
		{
			switch (curState)
			{
			case 0:
				m_listGMmessage = new List<string>(_dictionaryManager.s1);
				break;
			case 1:
				m_listGMmessage = new List<string>(_dictionaryManager.s2);
				break;
			case 2:
				m_listGMmessage = new List<string>(_dictionaryManager.s3);
				break;
			default:
				break;
			}

			int index = UnityEngine.Random.Range(0, m_listGMmessage.Count);
			
			result = m_listGMmessage[index];
			
			m_listGMmessage.RemoveAt(index);
		}
		
		m_lastState = curState;

		return result;
	}
	
	#endregion

    public override void showWindow()
    {

    }

    public override void closeWindow(GameObject go)
    {

    }
}
