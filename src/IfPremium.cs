using UnityEngine;

/// <summary>
/// Whether the full (premium) version is owned; it is not sold in this build.
/// </summary>
public class IfPremium : MonoBehaviour
{
	public static bool Enabled()
	{
		return false;
	}
}
