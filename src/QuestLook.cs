using UnityEngine;
using System.Collections;

/// <summary>
/// Passes once the player looks around by 30 degrees: "Left", "Right", "Up", "Down" or "Any" way.
/// The view is the main camera's, or the player's when there is none.
/// </summary>
public class QuestLook : QuestMovement
{
	const float angle = 30f;

	public QuestLook(QuestXml.Look lookXml, Quest quest) : base(lookXml, quest)
	{
	}

	public override void Start()
	{
		if (!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckLooking());
		}
	}

	static Transform View()
	{
		return Camera.main != null ? Camera.main.transform : QuestManager.instance.player;
	}

	static float Delta(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
			d -= 360f;
		else if (d < -180f)
			d += 360f;
		return d;
	}

	private IEnumerator CheckLooking()
	{
		Vector3 start = View().eulerAngles;
		while (true)
		{
			Vector3 now = View().eulerAngles;
			float yaw = Delta(start.y, now.y);
			float pitch = Delta(start.x, now.x);
			if ((direction == "Left" && yaw <= -angle) || (direction == "Right" && yaw >= angle)
				|| (direction == "Up" && pitch <= -angle) || (direction == "Down" && pitch >= angle)
				|| (direction == "Any" && (Mathf.Abs(yaw) >= angle || Mathf.Abs(pitch) >= angle)))
				break;
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		Debug.Log("QUEST LOOK: Complete");
	}
}
