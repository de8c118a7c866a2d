using System;

namespace TorreNia.LanveMex.methods.core.test
{
	/// <summary>
	/// One event of a test: what happened (TestEvent, EventSubType), the test's state at that moment, the caller's
	/// object from TestParameters.param and the test that sent it. The Set methods return the same object.
	/// </summary>
	public class TestEventArgs
	{
		public TestEventType TestEvent = TestEventType.None;
		public TestEventSubType EventSubType = TestEventSubType.None;
		public TestStateEnum TestState = TestStateEnum.Undefined;
		public object Param;
		public object Sender;
		public Exception Exception;
		public string Comment = string.Empty;

		public TestEventArgs SetEventType( TestEventType type )
		{
			TestEvent = type;
			return this;
		}

		public TestEventArgs SetEventSubType( TestEventSubType subType )
		{
			EventSubType = subType;
			return this;
		}

		public TestEventArgs SetComment( string comment )
		{
			Comment = comment;
			return this;
		}
	}
}
