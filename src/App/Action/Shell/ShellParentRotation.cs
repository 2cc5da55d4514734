using UnityEngine;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 照射物全体を回転させる目印
	/// On a laser shell, ShellActionLaser turns the whole shell along the direction instead of only
	/// its sprite.
	/// </summary>
	public class ShellParentRotation : MonoBehaviour
	{
	}
}
