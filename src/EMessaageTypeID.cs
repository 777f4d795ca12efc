using UnityEngine;

/// <summary>
/// 消息子类型
/// </summary>
public enum EMessaageTypeID
{
	/// <summary>
	/// Numbered implicitly from zero, so inserting or reordering members shifts later values.
	/// </summary>
	PrivateChat,
	SystemChat,
	WorldChat,
}
