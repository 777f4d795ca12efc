using UnityEngine;

public class LDegameDef : MonoBehaviour {
	public UILabel Des;//版本信息
	public GameObject moreGame;
	// Use this for initialization
	void Start () {
		//添加版本号
		string version = "10.6.2";
		if(GameCommon.s_SpQD_Index==1)
		{
			moreGame.gameObject.SetActive(true);
			Des.text += "版本号："+version+"\n本游戏版权归示例工作室所有，" +
				"\n游戏中的文字、图片等内容均为游戏版权" +
					"\n所有者的个人态度或立场，炫彩互动（中国电信）" +
						"\n对此不承担任何法律责任。";
			// The button sends MoreGames to the SDK service object.
			moreGame.GetComponent<UIButtonMessage>().target=SDKService.Instance.gameObject;
			moreGame.GetComponent<UIButtonMessage>().functionName="MoreGames";
		}else{
			moreGame.gameObject.SetActive(false);
			Des.transform.localPosition=new Vector3(0, -0.5f, 0);
			Des.text += "版本号："+version;
		}
	}
}
