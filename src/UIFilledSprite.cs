/*
 * A UISprite whose type getter always returns Filled, also running in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFilledSprite : UISprite {
	public override Type type {
		get { return Type.Filled; }
	}
}
