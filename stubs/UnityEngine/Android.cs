// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject), answering the calls SaveSystem makes to find
// the app's files folder: UnityPlayer.currentActivity.getFilesDir().getCanonicalPath() is Application.persistentDataPath.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>What the object stands for: a class name, or the name of the call that gave it.</summary>
		protected readonly string _Name;
		public AndroidJavaObject(string name) { _Name = name; }
		public T Call<T>(string methodName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(methodName);
			if (typeof(T) == typeof(string) && _Name == "getFilesDir" && methodName == "getCanonicalPath") return (T)(object)Application.persistentDataPath;
			throw new NotSupportedException("The stand-in's Java bridge has no answer for " + _Name + "." + methodName);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : throw new NotSupportedException("The stand-in's Java bridge has no field " + _Name + "." + fieldName);
	}
}
