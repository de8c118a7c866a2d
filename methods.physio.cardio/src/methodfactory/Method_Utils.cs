/*
 * Static helpers that identify the cardio method and describe it. GetMethodInfo sets the ID and
 * semantic package first, then loads the display and vendor texts from embedded resources. Any
 * exception during loading is swallowed, so callers still get an object with at least the ID and
 * package set.
 */
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.package;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	public class Method_Utils
	{
		public static string GetMethodID()
		{
            return MethodID.CardioMethodID;
		}

		public static IMethodPackage GetPackage()
		{
			return PackageFactory.Physio;
		}

		public static MethodInfo GetMethodInfo()
		{
			MethodInfo mi = new MethodInfo();

			mi.m_id = GetMethodID();
			mi.m_semantic_package = GetPackage();

			// An exception here leaves the fields set before it, while the remaining text fields
			// stay unset.
			try
			{
				LoadMethodInfoData( mi );
			}
			catch { }

			return mi;
		}

		/// <summary>
		/// Resource base names are this class's namespace plus ".MethodInfo" or ".VendorInfo",
		/// looked up in the executing assembly. When the factory returns null for a manager, that
		/// whole group of fields is left untouched.
		/// </summary>
		public static void LoadMethodInfoData( MethodInfo mi )
		{
			string resourceNamespace = typeof ( Method_Utils ).Namespace;

			System.Resources.ResourceManager rm = ResourceManagerFactory.GetInstance( resourceNamespace + ".MethodInfo", System.Reflection.Assembly.GetExecutingAssembly() );
			if ( rm != null )
			{
				mi.m_Alias = rm.GetString( "Method.Alias" );
				mi.m_Title = rm.GetString( "Method.Title" );
				mi.m_Comment = rm.GetString( "Method.Comment" );
				mi.m_Info = rm.GetString( "Method.Info" );
				mi.m_InfoURL = rm.GetString( "Method.InfoURL" );
			}

			System.Resources.ResourceManager resmngr_vendor = ResourceManagerFactory.GetInstance( resourceNamespace + ".VendorInfo", System.Reflection.Assembly.GetExecutingAssembly() );
			if ( resmngr_vendor != null )
			{
				mi.m_Vendor = resmngr_vendor.GetString( "VendorName" );
				mi.m_VendorPhone = resmngr_vendor.GetString( "VendorPhone" );
				mi.m_VendorURL = resmngr_vendor.GetString( "VendorURL" );
			}
		}
	}
}
