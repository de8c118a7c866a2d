/*
 * Holds the base parameters for file-based databases: a public file name that starts empty and an
 * optional password override. Subclasses supply the default extension, the file filter string and
 * the settings UI. Default, CopyFrom, Clone and GetSettingsAsString all throw here, and none of
 * them is virtual, so subclasses cannot replace them.
 */
using System;
using System.Windows.Forms;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.gui.settings;

namespace TorreNia.LanveMex.database.connections.common
{
	public abstract class FileDatabaseParameters : IDatabaseConnectionParameters, ISettings, ICloneable
	{
		public string DatabaseFileName = String.Empty;

		private string m_FileDbmsPasswordOverride;

		public abstract string GetDefaultFileExtension();

		public abstract string GetFileFilterString();

		public string FileDbmsPasswordOverride
		{
			get
			{
				return m_FileDbmsPasswordOverride;
			}
			set
			{
				m_FileDbmsPasswordOverride = value;
			}
		}

		#region ISettings Members

		public void Default()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CopyFrom(ISettings src)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region ISettings Members


		/// <summary>
		/// Each concrete subclass must override this to supply its editor, because the base version
		/// throws.
		/// </summary>
		public virtual ISettingsUI CreateUI(UILevel uiLevel)
		{
			throw new Exception("The method or operation is not implemented -- this function must be overriden in successor class.");
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region ISettings Members


		public string GetSettingsAsString()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
