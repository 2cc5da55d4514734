using UnityEngine;

namespace UnityGame.App
{
/// <summary>
/// プレイヤーのデータ
/// </summary>
[CreateAssetMenu(menuName = "Biohazard/Player")]
public class DataPlayer : DataBase
{
	/// <summary>死亡時の時間の減少値</summary>
	public float PenaltySec;
}
}
