using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class controls all Tenjin SDK interactions in Unity C# code.
/// </summary>
public static class Tenjin
{
	public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);

	/// <summary>
	/// One instance per API key, or per "apiKey.sharedSecret" pair.
	/// </summary>
	private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

	/// <summary>
	/// Returns the Tenjin instance for the API key.
	/// </summary>
	/// <param name="apiKey">This is the Tenjin API key</param> 
	/// <returns>Tenjin singleton instance</returns>
	public static BaseTenjin getInstance(string apiKey)
	{
		if (!_instances.ContainsKey(apiKey))
			_instances.Add(apiKey, createTenjin(apiKey));
		return _instances[apiKey];
	}

	/// <summary>
	/// Returns the Tenjin instance for the API key and shared secret.
	/// </summary>
	/// <param name="apiKey">This is the Tenjin API key</param> 
	/// <param name="sharedSecret">This is the Tenjin Shared Secret.</param> 
	/// <returns>Tenjin singleton instance</returns>
	public static BaseTenjin getInstance(string apiKey, string sharedSecret)
	{
		// Because of the combined key, getInstance(key) and getInstance(key, secret) create
		// separate instances.
		string code = apiKey + "." + sharedSecret;
		if (!_instances.ContainsKey(code))
			_instances.Add(code, createTenjin(apiKey, sharedSecret));
		return _instances[code];
	}

	/// <summary>
	/// The host object is hidden, not saved, and survives scene loads. The Android implementation
	/// is always attached here.
	/// </summary>
	private static BaseTenjin createTenjin(string apiKey, string sharedSecret = null) {
		var tenjinGameObject = new GameObject("Tenjin");
		tenjinGameObject.hideFlags = HideFlags.HideAndDontSave;
		GameObject.DontDestroyOnLoad(tenjinGameObject);

		BaseTenjin tenjinInstance = null;

		tenjinInstance = tenjinGameObject.AddComponent<AndroidTenjin>();

		// A null secret selects the single-argument Init.
		if (sharedSecret != null)
			tenjinInstance.Init(apiKey, sharedSecret);
		else
			tenjinInstance.Init(apiKey);

		return tenjinInstance;
	}

}
