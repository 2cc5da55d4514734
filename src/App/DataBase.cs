/*
 * Abstract ScriptableObject base that gives each derived data asset a Name.
 */
using UnityEngine;

namespace UnityGame.App {
	public abstract class DataBase : ScriptableObject {

		public string	Name;
	}
}
