// Stand-in for NGUI's UILabel: keeps exactly the text it is given.
public class UILabel : UIWidget
{
	public string text = "";
}
