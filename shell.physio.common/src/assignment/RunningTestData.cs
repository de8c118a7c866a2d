/*
 * Holds the state of one running test: the test, its GUI container, the patients, an
 * interrupted-test state and a table of per-patient device data. TestDeviceDataHashTable keys
 * TestDeviceData by patient database id, and indexing it by Patient resolves to that patient's
 * dbID. Of the fields here, only m_InterruptedTestState carries no NonSerialized attribute.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.shell.patient.common;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
	public class RunningTestData
	{
		[NonSerialized]
		public ITest m_Test;
        [NonSerialized]
		public Control m_PhysioGuiContainerControl;
        [NonSerialized]
		public PatientWithWorkplace[] patients;

		public IInterruptedTestState m_InterruptedTestState;

		[NonSerialized]
		public TestDeviceDataHashTable m_TestDeviceDataHashtable = new TestDeviceDataHashTable();
	}



	public class TestDeviceDataHashTable: IEnumerable
	{
		private Dictionary<int, TestDeviceData> m_ht = new Dictionary<int, TestDeviceData>(1);

		public TestDeviceDataHashTable()
		{
		}


		public void Clear()
		{
			m_ht.Clear();
		}

		public int Count
		{
			get
			{
				return m_ht.Count;
			}
		}

		/// <summary>
		/// Throws unless the table holds exactly one entry; with one entry, the first MoveNext
		/// lands on it, so Current is that entry.
		/// </summary>
		public TestDeviceData GetSingleTestDeviceData()
		{
			if (m_ht.Count != 1)
			{
				throw new NotSupportedException("this function is only supported for single-patient tests");
			}
			Dictionary<int,TestDeviceData>.ValueCollection.Enumerator e = m_ht.Values.GetEnumerator();
			e.MoveNext();
			return e.Current;
		}

		public TestDeviceData this[Patient p]
		{
			get
			{
				return this[p.dbID];
			}
			set
			{
				this[p.dbID] = value;
			}
		}

		public TestDeviceData this[int patient_id]
		{
			get
			{
				// The Dictionary getter throws KeyNotFoundException for an id that was never set;
				// the setter adds a new entry or replaces the existing one.
				return m_ht[patient_id];
			}
			set
			{
				m_ht[patient_id] = value;
			}
		}

		/// <summary>
		/// Yields the TestDeviceData values, not the patient ids.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_ht.Values.GetEnumerator();
		}
	}
	
	public class TestDeviceData
	{
		public int patient_id;
		public IPhysioDataDispatcher physio_data_dispatcher;
		public Control physio_monitor_page;
	

		public IDevice logical_device
		{
			// Returns null when no dispatcher is set; otherwise the device comes from the
			// dispatcher.
			get{ return physio_data_dispatcher == null ? null : physio_data_dispatcher.GetDevice(); }
		}
	}


}
