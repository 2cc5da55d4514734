// Stand-ins for the Unity namespaces the game's files name in `using` lines: UnityEngine.Serialization (the
// FormerlySerializedAs attribute DataGame uses) and four namespaces nothing is used from, which only need to exist
// (a namespace exists through a type, so each has one empty placeholder type).
using System;

namespace UnityEngine.Serialization
{
	/// <summary>Names a field's old serialized name; only Unity's deserializer reads it, so here it is a marker.</summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
		public string oldName { get; }
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Placeholder: AdRectanglePopup imports Unity Ads and uses nothing from it.</summary>
	public static class Advertisement { }
}

namespace UnityEngine.Assertions
{
	/// <summary>Placeholder: UnitEnemyGroup imports the namespace and uses nothing from it.</summary>
	public static class Assert { }
}

namespace UnityEngine.Networking
{
	/// <summary>Placeholder: SoundManager imports the namespace and uses nothing from it.</summary>
	public class UnityWebRequest { }
}

namespace UnityEngine.UI.Extensions
{
	/// <summary>Placeholder for the third-party "Unity UI Extensions": View/Result imports it and uses nothing from it.</summary>
	public static class Placeholder { }
}
