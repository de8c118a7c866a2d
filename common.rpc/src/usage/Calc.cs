/*
 * A sample RPC-callable calculator: sum logs and returns a + b (sum(2, 3) prints and returns 5),
 * exception always throws NotSupportedException, and Name defaults to "Calc".
 */
using System;


namespace TorreNia.LanveMex.common.rpc.usage
{
	public class Calc : MarshalByRefObject, ICalc, IRpcable
	{
	    private string m_name = "Calc";

		public Calc()
		{
		}

		public int sum( int a, int b)
		{
			System.Console.WriteLine("Calc: sum( {0}, {1} ) = {2} ", a, b, a + b);
			return a + b;
		}

		public int exception()
		{
			throw new System.NotSupportedException("unsupported method");
		}

	    public string Name
	    {
            get { return m_name; }
            set { m_name = value; }
	    }
	}
}
