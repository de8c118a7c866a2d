using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using log4net;

namespace TorreNia.LanveMex.common.utils
{
	public static class FileHelpers
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(FileHelpers));

		/// <summary>
		/// Lets every user of the machine read and write a shared file or folder (settings, logs,
		/// databases). Only Windows has these access lists; elsewhere nothing is changed. A failure
		/// is logged and does not stop the caller.
		/// </summary>
		public static void AddFullControlPermissionsForEveryone(string path)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return;
			}
			try
			{
				SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
				if (Directory.Exists(path))
				{
					DirectorySecurity security = Directory.GetAccessControl(path);
					security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
						InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
					Directory.SetAccessControl(path, security);
				}
				else
				{
					FileSecurity security = File.GetAccessControl(path);
					security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
					File.SetAccessControl(path, security);
				}
			}
			catch (Exception x)
			{
				log.WarnFormat("Could not give everyone full control of '{0}': {1}", path, x.Message);
			}
		}

		/// <summary>
		/// Copies an existing file to "&lt;file&gt;.&lt;suffix&gt;" (e.g. settings.xml.lastgood). A
		/// missing file is not backed up; an existing backup is kept unless overwrite is set.
		/// </summary>
		public static void BackupExistingFile(string file, string suffix, bool overwrite)
		{
			string backup = file + "." + suffix;
			if (!File.Exists(file) || (!overwrite && File.Exists(backup)))
			{
				return;
			}
			File.Copy(file, backup, overwrite);
		}
	}
}
