using System;

namespace TorreNia.LanveMex.shell.physio.common.settings
{
	///<summary>defines classes and enums common functionality regards current system settings</summary>
	
	///<summary>Describes all possible settings categories. Use ^ binary operator to unite more than one settings cathegories</summary>
	[Flags]
	public enum settings_category 
	{
		///<summary> Shell shell settings for Fonts</summary>
		ShellFont =             0x00001,  
		///<summary> Shell settings for messages</summary>
		ShellInvisibleMessages= 0x00002, 
		///<summary> Specifies Shell language</summary>
		ShellLanguage =         0x00004,
		///<summary> Shell settings and all its components</summary>
		AllShell =  ShellFont | ShellInvisibleMessages | ShellLanguage,
		///<summary>
		/// Serial port to use
		/// </summary>
		Device =				    0x00100,
		///<summary>
		/// All method sets
		/// </summary>
		Methods				    = 0x01000,
		///<summary>
		/// Auto update settings
		/// </summary>
		Updates				    = 0x10000,
		///<summary>
		/// All settings, including shell settings
		/// </summary>
		All					    = AllShell | Device | Methods | Updates,
		///<summary>
		/// What the personal shell's operator sets: shell, device and update settings
		/// </summary>
		settings_category_operator  = AllShell | Device | Updates,
		///<summary>
		/// Method settings
		/// </summary>
		settings_category_methodology = Methods
	}
}
