/*
 * Data asset, creatable from the editor menu, holding the list of enemy entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App {
	[CreateAssetMenu(menuName="Biohazard/Enemy")]
	public class DataEnemy : DataBase {
		public List<EnemyData>		EnemyList;
	}
}
