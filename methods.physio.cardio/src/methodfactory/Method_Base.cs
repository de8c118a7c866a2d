/*
 * Abstract IMethod base for a cardio method with no submethods. It takes the method ID and
 * descriptive info from Method_Utils and builds its settings pack. Subclasses supply the test
 * object, report builder, data presentation and data processor. GetMethodSettings and
 * GetMethodInfo each build a new settings pack on every call, so callers never share a pack
 * instance.
 */
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.methods.core.package;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.physio.cardio.monitor_plugin;
using TorreNia.LanveMex.methods.physio.cardio.oldpds;

using System.Resources;

using TorreNia.LanveMex.methods.physio.cardio.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	public abstract class Method_Base : IMethod
	{
		# region IMethod Members

		public bool IsComplex
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns null rather than an empty array, matching IsComplex being false.
		/// </summary>
		public ISimpleMethodWithSettings[] SubmethodsWithSettings
		{
			get
			{
				return null;
			}
		}

		public ISettingsPack GetMethodSettings()
		{
			return GetSettingsPack();
		}

		public string GetMethodID()
		{
			return Method_Utils.GetMethodID();
		}

		public IOldPdsMethodAdaptor CreateOldPdsMethodAdaptor()
		{
			return new OldVcrPdsAdaptor();
		}

		# endregion

		public IMethodInfo GetMethodInfo()
		{
			return DoGetMethodInfo();
		}

		/// <summary>
		/// Static so method info can be obtained without an instance. The settings pack is attached
		/// after Method_Utils has filled the ID, package and resource texts.
		/// </summary>
		public static IMethodInfo DoGetMethodInfo()
		{
			// create & fill-up method info
			MethodInfo method_info = Method_Utils.GetMethodInfo();

			// settings...
			method_info.m_Settings = GetSettingsPack();

			return method_info;
		}

		/// <summary>
		/// Pack order is test settings, processing settings, then empty placeholders for the
		/// Medital and Home categories under the cardio method ID. AssertValid runs on the finished
		/// pack before it is returned.
		/// </summary>
		private static ISettingsPack GetSettingsPack()
		{
			var pack_settings = new SettingsPack();
			pack_settings.Add( CreateHrvTestSettings() );
			pack_settings.Add( new ProcessingSettings() );
			pack_settings.Add( new TorreNia.LanveMex.methods.core.settings.empty.EmptySettings( Category.Medital, MethodID.CardioMethodID ) );
			pack_settings.Add( new TorreNia.LanveMex.methods.core.settings.empty.EmptySettings( Category.Home, MethodID.CardioMethodID ) );
			pack_settings.AssertValid();

			return pack_settings;
		}

		public static TestSettings CreateHrvTestSettings()
		{
			return new TestSettings();
		}

		/// <summary>
		/// Virtual with a null default; a subclass must override it to offer a dynamics
		/// presentation.
		/// </summary>
		public virtual IMethodDynamicsPresentation CreateMethodDynamicsPresentation()
		{
			return null;
		}

		#region IMethod Members


		public abstract ITest CreateTestObject();

		public abstract IMethodReportBuilder CreateMethodReportRenderer();

		public abstract IMethodDataPresentation CreateMethodDataPresentation();


		public abstract IMethodDataProcessor CreateMethodDataProcessor();

		#endregion
	}
}
