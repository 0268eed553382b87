// Stand-in for UnityEngine.RequireComponent (Unity 4): AddComponent adds the named components first.
using System;

namespace UnityEngine
{
	/// Names up to three components that AddComponent adds before this one when missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type inType)
		{
			m_Type0 = inType;
		}

		public RequireComponent(Type inType0, Type inType1)
		{
			m_Type0 = inType0;
			m_Type1 = inType1;
		}
	}
}
