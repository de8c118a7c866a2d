using System;

namespace TorreNia.LanveMex.device.logical
{
	/// <summary>
	/// No device attached offers channels of these signal types (channel interface full names).
	/// </summary>
	public class RequiredChannelsNotFoundException : Exception
	{
		private readonly string[] m_NotFoundDataTypes;

		public RequiredChannelsNotFoundException(string[] notFoundDataTypes)
			: base("Required channels not found: " + string.Join(", ", notFoundDataTypes))
		{
			m_NotFoundDataTypes = notFoundDataTypes;
		}

		public string[] NotFoundDataTypes
		{
			get { return m_NotFoundDataTypes; }
		}
	}

	/// <summary>
	/// No device attached offers these functions (function interface full names).
	/// </summary>
	public class RequiredFunctionsNotFoundException : Exception
	{
		public RequiredFunctionsNotFoundException(string[] notFoundFunctionTypes)
			: base("Required functions not found: " + string.Join(", ", notFoundFunctionTypes))
		{
		}
	}
}
