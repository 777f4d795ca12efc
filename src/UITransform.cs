/// <summary>
/// Scale of the HUD's horizontal offsets for the screen's shape; 1 at the layout's own shape.
/// </summary>
public class UITransform
{
	public static float Ratio = 1f;
}
