// A plain stand-in for the Unity engine: the editor attributes the scripts carry (they change nothing at run time).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class AddComponentMenu : Attribute
	{
		public string componentMenu;

		public AddComponentMenu(string menuName) { componentMenu = menuName; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// Unity also accepts two or three types here.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
