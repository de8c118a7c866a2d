/*
 * Identity functions: each returns its argument unchanged, so wrapping a log message or other
 * string in one of them leaves the text exactly as passed.
 */
namespace TorreNia.LanveMex.common.verification
{
	public static class StringsVerifier
	{
		public static string AssemblyNamePart( string s )
		{
			return s;
		}
		public static string ThreadName( string s )
		{
			return s;
		}
		public static string LoggedString( string s )
		{
			return s;
		}
		public static string LoggedDebugString( string s )
		{
			return s;
		}
		public static string ResourceSetName( string s )
		{
			return s;
		}
		public static string ExceptionComment( string s )
		{
			return s;
		}
		public static string InternalTag( string s )
		{
			return s;
		}
		public static string InvalidString( string s )
		{
			return s;
		}
		public static string AssertionComment( string s )
		{
			return s;
		}
		public static string Filename(string s)
		{
			return s;
		}
	}
}
