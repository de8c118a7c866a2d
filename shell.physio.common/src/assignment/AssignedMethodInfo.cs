/*
 * Wraps a copy of a method description as a runnable assignment, and adds its run state, a
 * critical-error flag, the owning set, start and finish times and the data of the running test.
 * Test events move the state forward, and Progress reads either the live test state or the saved
 * state of an interrupted run. The overrider class handles this type in the custom serializer: it
 * writes each field that is not marked NonSerialized as a name followed by a value, and on reading
 * it creates an empty instance and assigns values to fields by matching names.
 */
namespace TorreNia.LanveMex.shell.physio.common.assignment
{
	using System;
	using TorreNia.LanveMex.common.serialization;
	using TorreNia.LanveMex.common.serialization.attributes;
	using TorreNia.LanveMex.common.serialization.interfaces;
	using MethodsCore = TorreNia.LanveMex.methods.core;

	/// <summary>
	/// Method, which is prepeared to be "assigned". I.e. run. Contains some states of its execution.
	/// </summary>
	public class AssignedMethodInfo : MethodsCore.MethodInfo
	{
		private AssignState m_State;

		private bool m_bCriticalError = false;

		public AssignState State
		{
			get{ return m_State; }
			set{ m_State = value; }
		}

		public bool CriticalError
		{
			get{ return m_bCriticalError; }
		}

		/// <summary>
		/// The critical-error flag is overwritten on every call, even for an event type that falls
		/// to the default branch and leaves the state as it was. Interrupted and Stopping both lead
		/// to InterruptedButStateSaved.
		/// </summary>
		public void NewStateFromTestEvent( MethodsCore.test.TestEventType t, bool bCriticalError )
		{
			m_bCriticalError = bCriticalError;
			switch( t )
			{
				case MethodsCore.test.TestEventType.Started:
					State = AssignState.Running;
					break;
				case MethodsCore.test.TestEventType.Stopped:
					State = AssignState.Finished;
					break;
				case MethodsCore.test.TestEventType.Suspended:
					State = AssignState.Suspended;
					break;
				case MethodsCore.test.TestEventType.Interrupted:
					State = AssignState.InterruptedButStateSaved;
					break;
				case MethodsCore.test.TestEventType.Stopping:
					State = AssignState.InterruptedButStateSaved;
					break;
				default:
					break;
			}
		}

		private AssignedMethodSet m_Owner = null;

		public AssignedMethodSet Owner
		{
			get { return m_Owner; }
			set { m_Owner = value; }
		}

		public RunningTestData m_RunningTestData = new RunningTestData();

		/// <summary>
		/// Returns 0 while the method is only Assigned or has no running data. Otherwise the live
		/// test state comes first, then the saved interrupted state, and the fraction is scaled by
		/// 100 and truncated, so 0.456 gives 45.
		/// </summary>
		public int Progress
		{
			get 
			{ 
				if( State == AssignState.Assigned )
					return 0;

				if( m_RunningTestData == null )
					return 0;

				if( m_RunningTestData.m_Test != null && m_RunningTestData.m_Test.GetTestState() != null )
					return (int) (100.0f * m_RunningTestData.m_Test.GetTestState().Progress);

				if( m_RunningTestData.m_InterruptedTestState != null )
					return (int) (100.0f * m_RunningTestData.m_InterruptedTestState.Progress);

				return 0;			
			}
		}

		public AssignedMethodInfo()
		{}

		public DateTime TestStartTime = DateTime.MinValue;
		public DateTime TestFinishTime = DateTime.MinValue;

		/// <summary>
		/// The base constructor copies the source description, and then every settings category
		/// except System is removed from the copied pack.
		/// </summary>
		public AssignedMethodInfo( AssignedMethodSet owner, MethodsCore.IMethodInfo src )
		: base( src )
		{
			RemoveUnneededCategories( this.Settings );
			Owner = owner;
			m_State = AssignState.Assigned;
		}

		/// <summary>
		/// Categories are collected first and removed only after the loop ends, so the pack is not
		/// changed while its enumerator is in use.
		/// </summary>
		private static void RemoveUnneededCategories(MethodsCore.settings.ISettingsPack spack)
		{
			MethodsCore.settings.ISettings snapShotOfSettings;

			System.Collections.IEnumerator enumerator = spack.GetEnumerator();
			System.Collections.ArrayList toRemove = new System.Collections.ArrayList();
			enumerator.Reset();

			while(enumerator.MoveNext())
			{
				snapShotOfSettings = ( MethodsCore.settings.ISettings ) enumerator.Current;
				if(snapShotOfSettings.GetCategory() != MethodsCore.settings.Category.System)
				{
					toRemove.Add(snapShotOfSettings.GetCategory());
				}
			}
			foreach(MethodsCore.settings.Category cat in toRemove)
			{
				spack.Remove(cat);
			}
		}

		/// <summary>
		/// Clears the times and the running data and returns the state to Assigned. CriticalError
		/// and Owner keep their values.
		/// </summary>
		public void ResetState()
		{
			TestStartTime = DateTime.MinValue;
			TestFinishTime = DateTime.MinValue;
			m_RunningTestData = new RunningTestData();
			m_State = AssignState.Assigned;
		}
	}

	[OverriderAttribute( typeof( AssignedMethodInfo ) )]
	public class AssignedMethodInfoOverrider : IOverrider
	{
		public AssignedMethodInfoOverrider()
		{
		}

		/// <summary>
		/// A graph of any other type writes nothing. Fields are walked from the last index to the
		/// first, so the stream holds name/value pairs in that order.
		/// </summary>
		public void Serialize(Serializer parent, System.IO.Stream serializationStream, object graph)
		{
			if(!(graph is AssignedMethodInfo))
				return;

			AssignedMethodInfo amIn = (AssignedMethodInfo)graph;

			System.Reflection.FieldInfo[] fields = graph.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance  | System.Reflection.BindingFlags.Public);
			for(int i = fields.Length - 1; i >= 0; --i)
			{
				//Fields marked with System.NonSerialized are skipped.
				object[] attribs  = fields[i].GetCustomAttributes(typeof(System.NonSerializedAttribute), false);
				if(attribs.Length == 0)
				{
					parent.Serialize(serializationStream, fields[i].Name); // write name of field
					parent.Serialize(serializationStream, fields[i].GetValue(amIn)); // write field value
				}
			}
		}

		/// <summary>
		/// The parameterless constructor is used, so no categories are stripped and Owner stays
		/// null until PopulateObject assigns the stored fields.
		/// </summary>
		public object CreateInstance(Serializer parent, System.IO.Stream serializationStream, System.Type t)
		{
			AssignedMethodInfo ret = new AssignedMethodInfo();
			return ret;
		}

		/// <summary>
		/// Reads one name for each field of the type and assigns the next deserialized value to the
		/// field with that name. A value is read only when the name matches a field.
		/// </summary>
		public void PopulateObject(Serializer parent, System.IO.Stream serializationStream, object graph)
		{
			AssignedMethodInfo aMethodInfo = graph as AssignedMethodInfo;
			if(aMethodInfo == null)
				return;

			System.Reflection.FieldInfo[] fields = graph.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

			for(int i = fields.Length - 1; i >= 0; --i)
			{
				string name  = (string)parent.Deserialize(serializationStream); // read the field name

				for(int j = fields.Length - 1; j >= 0; --j){
					if(fields[j].Name.Equals(name))
					{
						fields[j].SetValue(aMethodInfo, parent.Deserialize(serializationStream)); // read the field and set it
						break;
					}
				}
			}
		}

	}

}
