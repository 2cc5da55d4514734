/*
 * Hands out rising integer IDs and resets the counter whenever GameController reports
 * GameStatus.Init, so the first ID after a reset is 1.
 */
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	public class IdentificationManager : MonoBehaviour, IID
	{
		int Id;

		void Start()
		{
			Singleton<GameController>.Instance.StreamStatus.Where(s=>s == GameStatus.Init).Subscribe(_=>{
				Id = 0;
			});
		}


		public int GetID(){
			return ++Id;
		}



	}
}
