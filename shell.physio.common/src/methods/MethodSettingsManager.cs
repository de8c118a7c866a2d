/*
 * Lazily created single manager that keeps a method's settings pack in a per-method XML
 * configuration file. The folder comes from the configured settings folder and the context's
 * method set id, and the file name is built from the method title and index. Each settings object
 * is stored under the key "title.category.auxId" in a section named after the title. Loading
 * overwrites the pack's objects with stored values, or writes the current values as defaults when
 * nothing is stored.
 */
namespace TorreNia.LanveMex.shell.physio.common.methods
{
	using System;
	using System.Collections;
	using System.IO;
	using log4net;
	using TorreNia.LanveMex.common.config;
	using TorreNia.LanveMex.methods.core;
	using TorreNia.LanveMex.methods.core.settings;

	public class MethodSettingsManager
	{
		private static MethodSettingsManager instance = null;
		private static ILog log = LogManager.GetLogger(typeof(MethodSettingsManager));
	
		private static readonly string extention = ".xml";

		private MethodSettingsManager()
		{}

		public static MethodSettingsManager GetInstance()
		{
			if (null == instance)
			{
				instance = new MethodSettingsManager();
			}
			return instance;
		}

		/// <summary>
		/// Directory.CreateDirectory does nothing when the folder already exists, so calling this
		/// each time ensures the folder is there before the file is used.
		/// </summary>
		private string GetFilePath( Context ctx )
		{
			string dbFileFolder = ConfigManager.GetMethodSettingsFolder();
			string fileFolder = Path.Combine( dbFileFolder, ctx.m_MethodSetId );
			Directory.CreateDirectory( fileFolder );

			return fileFolder;
		}

		/// <summary>
		/// For example, title "Balance" with index 2 gives "Balance.#2.xml", so several instances
		/// of one method in a set keep separate files.
		/// </summary>
		private string GetFileName( Context ctx )
		{
			string instance_postfix = string.Format( ".#{0}", ctx.m_Index );
			return string.Format( "{0}{1}{2}", ctx.m_MethodTitle, instance_postfix, extention );
		}

		private string GetSection( Context ctx )
		{
			return ctx.m_MethodTitle;
		}

		public void LoadSettings( Context ctx, ISettingsPack pack )
		{
			ctx.Fix();

			string filePath = Path.Combine( GetFilePath( ctx ), GetFileName( ctx ) );
			string section = GetSection( ctx );
			try
			{
				// The pack is copied first because its entries are set to null and replaced below,
				// and that would change the collection being enumerated.
				ArrayList carcass = new ArrayList();

				foreach( ISettings settings in pack )
				{
					carcass.Add( settings );
				}

				foreach( ISettings settings in carcass )
				{
					if ( settings != null )
						pack[settings.GetCategory()] = null;
				}

				foreach( ISettings settings in carcass )
				{
					ISettings instance = null;
					if ( settings != null )
					{
						string sCategory = settings.GetCategory().ToString();
						string sKey = section + "." + sCategory + "." + ctx.m_AuxId;

						Category sCat = settings.GetCategory();

						// A failed load is treated the same as a missing entry, and the object's
						// current values are kept.
						try
						{
							instance = (ISettings) Config.configs[filePath].LoadObject( sKey, settings.GetType() );
						}
						catch	// Optimization. There is no settings object stored in confioguration file
						{}

						// When nothing is stored, the current values are written, so a later load
						// finds an entry.
						if ( instance == null )
						{
							try
							{
								Config.configs[filePath].SaveObject( settings, sKey, section, sCategory	 );
							}
							catch(Exception ex)
							{
								log.Error(ex);
							}
						}
						else
						{
							settings.CopyFrom( instance );
						}

						// The original settings object is put back after CopyFrom has updated it,
						// so the pack keeps the same object references.
						pack[sCat] = settings;
					}
				}
			}
			catch (Exception e)
			{
				log.Error( e );
			}
		}

		/// <summary>
		/// Unlike loading, this logs and then rethrows, so a failure on one category stops the
		/// remaining categories from being saved.
		/// </summary>
		public void SaveSettings( Context ctx, ISettingsPack pack )
		{
			ctx.Fix();

			string filePath = Path.Combine( GetFilePath( ctx ), GetFileName( ctx ) );
			string section = GetSection( ctx );
	
			foreach( ISettings settings in pack )
			{
				try
				{
					if ( settings != null )
					{
						string sCategory = settings.GetCategory().ToString();
						string sKey = section + "." + sCategory + "." + ctx.m_AuxId;
						Config.configs[filePath].SaveObject( settings, sKey, section, sCategory );
					}
				}
				catch (Exception e)
				{
					log.Error( e );
					throw;
				}
			}
		}
    
	}
}
