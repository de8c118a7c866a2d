using System;
using System.IO;
using System.Reflection;

namespace TorreNia.LanveMex.common.serialization
{
	/// <summary>
	/// Writes and reads the objects of one type in place of the field-by-field format
	/// (the type is named by OverriderAttribute on the implementing class).
	/// </summary>
	public interface IOverrider
	{
		void Serialize(Serializer parent, Stream serializationStream, object graph);
		object CreateInstance(Serializer parent, Stream serializationStream, Type t);
		void PopulateObject(Serializer parent, Stream serializationStream, object graph);
	}

	/// <summary>
	/// Maps assembly and type names found in a stream onto loaded ones; null means not handled.
	/// </summary>
	public interface IBindingHelper
	{
		Assembly ResolveAssembly(string name);
		Type ResolveType(string typename);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class OverriderAttribute : Attribute
	{
		private Type m_Type;

		public OverriderAttribute(Type overriddenType)
		{
			m_Type = overriddenType;
		}

		public Type OverriddenType
		{
			get { return m_Type; }
		}
	}
}
