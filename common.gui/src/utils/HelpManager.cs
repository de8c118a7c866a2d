using System;
using System.Windows.Forms;
using log4net;
using System.IO;
using TorreNia.LanveMex.common.config;
using System.Collections.Generic;
using System.Globalization;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.common.gui.utils
{
	/// <summary>
	/// Manages contextual help dispaying 
	/// (both phisycal help files and resources)
	/// </summary>
	public class HelpManager
	{
		#region Private Members
		/// <summary>
		/// Log for Logging
		/// </summary>
		static private ILog log = LogManager.GetLogger( typeof( HelpManager ) );
		#endregion

		/// <summary>
		/// Only static members are used, so no instance is ever created.
		/// </summary>
		private HelpManager()
		{
		}

		/// <summary>
		/// ShowHelp with default navigator and parameter
		/// </summary>
		/// <param name="parent">WinForm control which initiated help calling</param>
		/// <param name="base_help_filename">help file to show without culture determinator</param>
		/// <param name="culture_name">culture name to look for</param>
		public static void ShowHelp( Control parent, String base_help_filename, String culture_name )
		{
			ShowHelp( parent, base_help_filename, culture_name, HelpNavigator.TableOfContents, null );
		}

		/// <summary>
		/// Shows contextual help with specified navigator and parameter.
		/// We try first with exact culture name, then with lettes-only 
		/// iso name and without the culture part. Hence help files may
		/// be named as follows:
		/// LanveMexLetter.en.chm
		/// LanveMexLetter.en-US.chm,
		/// LanveMexLetter.chm,
		/// </summary>
		/// <param name="parent">WinForm control which initiated help calling</param>
		/// <param name="base_help_filename">help file to show without culture determinator</param>
		/// <param name="culture_name">culture name to look for</param>
		/// <param name="navigator">navigator parameter from the built-in routine</param>
		/// <param name="param">param from the built-in routine</param>
		public static void ShowHelp( Control parent, String base_help_filename, String culture_name, HelpNavigator navigator, object param )
		{
			String full_filename = String.Empty;

			// Candidates run from most to least specific; for "en-US" with base "Manual" they are
			// Manual.en-US.chm, Manual.en.chm and Manual.chm in the installation folder.
			List<String> file_names = new List<string>(3);
			file_names.Add( GetFullHelpFileName( base_help_filename, culture_name ) );
			file_names.Add( GetFullHelpFileName( base_help_filename, GetBaseCultureName( culture_name ) ) );
			file_names.Add( GetFullHelpFileName( base_help_filename, String.Empty ) );

			for ( int i = 0; i < file_names.Count; i++ )
			{
				String filename = file_names[i];
				// An empty name is skipped; the first candidate that exists on disk is shown and
				// the search stops.
				if ( String.Empty != filename )
				{
					if ( File.Exists( filename ) )
					{
						log.InfoFormat( StringsVerifier.LoggedString( "Found help file '{0}'!" ), filename );
						Help.ShowHelp( parent, filename, navigator, param );
						return;
					}
					else
					{
						// When none of the candidates exists, the loop falls through to the error
						// message below.
						log.InfoFormat( StringsVerifier.LoggedString( "Help file '{0}' not found, moving on to less culture-specific options!" ), filename );
					}
				}
			}

			//NotFound by any reason the execution is here.
			TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show( HelpManagerStrings.ErrorNoHelpFile, MessageBoxIcon.Error );
			return;
		}

		private static string GetBaseCultureName( string culture_name )
		{
			// CreateSpecificCulture throws for a name it does not recognise, so a bad culture name
			// ends the search before any file is checked.
			CultureInfo culture = CultureInfo.CreateSpecificCulture( culture_name );
			return culture.TwoLetterISOLanguageName;
		}
		private static string GetFullHelpFileName( string base_help_filename, string culture_name )
		{
			String full_filename;
			String help_suffix = string.Empty;
			// An empty culture name adds no suffix, which gives the name with no culture part.
			if ( culture_name != string.Empty )
				help_suffix=String.Format(".{0}", culture_name );
			
			full_filename = Path.Combine(
				ConfigManager.GetInstallationFolder(),
				String.Format(
					"{0}{1}.chm",
					base_help_filename,
					help_suffix
				)
			);
			return full_filename;
		}
	}
}
