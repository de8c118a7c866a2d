/*
 * Writes and reads an AssignedMethodSet through the custom Serializer. Serialize emits each
 * instance field without NonSerialized as a name followed by its value, then the item count, then
 * each AssignedMethodInfo. CreateInstance returns an empty set, and PopulateObject reads that same
 * layout back into it, so reading must follow the order the writer used.
 */
using System;
using System.IO;
using System.Reflection;

using TorreNia.LanveMex.common.serialization;
using TorreNia.LanveMex.common.serialization.interfaces;
using TorreNia.LanveMex.common.serialization.attributes;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
	/// <summary>
	/// Overrides AssignedMethodSet serialization.
	/// </summary>
	[Overrider(typeof(AssignedMethodSet))]
	public class AssignedMethodSetOverrider : IOverrider
	{
		public AssignedMethodSetOverrider()
		{
		}

		public void Serialize(Serializer parent, Stream serializationStream, Object graph)
		{
			if( false == (graph is AssignedMethodSet) )
			{
				return;
			}
			AssignedMethodSet   set = (AssignedMethodSet)graph;
			FieldInfo[]         fields = graph.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Fields are walked from last to first; the reader loops over the same field array.
			for(int i = fields.Length - 1; i >= 0; --i)
			{
				if(0 == fields[i].GetCustomAttributes(typeof(NonSerializedAttribute), false).Length)
				{
					parent.Serialize(serializationStream, fields[i].Name);
					parent.Serialize(serializationStream, fields[i].GetValue(set));
				}
			}
			parent.Serialize(serializationStream, set.Count);
			foreach(AssignedMethodInfo item in set)
			{
				parent.Serialize(serializationStream, item);
			}
		}
		public object CreateInstance(Serializer parent, Stream serializationStream, Type t)
		{
			return new AssignedMethodSet();
		}

		public void PopulateObject(Serializer parent, Stream serializationStream, object graph)
		{
			AssignedMethodSet   set = graph as AssignedMethodSet;
			if(null == set)
			{
				return ;
			}
			FieldInfo[]     fields = set.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			
			// Reads one name/value pair per instance field of the type.
			for(int i = fields.Length - 1; i >= 0; --i)
			{
				string  name = (string)(parent.Deserialize(serializationStream));
				// Finds the field by name, so the value that follows is assigned to whichever
				// field matches.
				for(int j = fields.Length - 1; j >= 0; --j)
				{
					if(fields[j].Name.Equals(name))
					{
						fields[j].SetValue(set, parent.Deserialize(serializationStream));
						break;
					}
				}
			}
			int     count = (int)(parent.Deserialize(serializationStream));
			// The pre-decrement runs the loop exactly count times: a count of 2 reads two items,
			// and zero reads none.
			while(--count >= 0)
			{
				AssignedMethodInfo  ami = (AssignedMethodInfo)(parent.Deserialize(serializationStream));
				set.Add(ami);
			}
		}
	}
}
