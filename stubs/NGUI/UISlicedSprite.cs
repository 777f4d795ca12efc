// Stand-in for NGUI's UISlicedSprite: a sprite that is always drawn sliced.
public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get { return Type.Sliced; }
	}
}
