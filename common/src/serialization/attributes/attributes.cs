using System;

namespace TorreNia.LanveMex.common.serialization.attributes
{
	/// <summary>
	/// Marks a class meant for the Serializer. The Serializer writes unmarked classes as well.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
	public class SerializableAttribute : Attribute
	{
	}

	/// <summary>
	/// Put on a static method "object F(Type)" that creates an empty instance of the given type while
	/// it is read back (for types without a parameterless constructor). The class holding the method
	/// is registered with Serializer.AddSurrogate.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class SurrogateAttribute : Attribute
	{
		private Type m_Type;

		public SurrogateAttribute(Type surrogatedType)
		{
			m_Type = surrogatedType;
		}

		public Type SurrogatedType
		{
			get { return m_Type; }
		}
	}
}
