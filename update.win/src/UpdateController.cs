using System;
using Kjs.AppLife.Update.Controller;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.update.core;


namespace TorreNia.LanveMex.update.win
{
	/// <summary>
	/// Implementation of IUpdateController for Windows. This class
	/// is a wrapper around the Kjs.AppLife update-mechinery.
	/// </summary>
	[PlatformSpecificUpdateController("windows")]
	public class UpdateController : IUpdateController, IDisposable
	{
		private const string platform_specific_subfolder_name = "win";

		private log4net.ILog log = log4net.LogManager.GetLogger(typeof(UpdateController));

		private string product_id = string.Empty;
		/// <summary>
		/// The unique Guid of the application.
		/// </summary>
		public string ProductId
		{
			get { return product_id; }
			set { product_id = value; }
		}

		private System.Version product_version = new System.Version();
		public System.Version ProductVersion
		{
			get { return product_version; }
			set { product_version = value; }
		}

		private string public_key_token = string.Empty;
		public string PublicKeyToken
		{
			get { return public_key_token; }
			set { public_key_token = value; }
		}

		private UpdateSourceInfo[] update_sources = new UpdateSourceInfo[0];
		public UpdateSourceInfo[] UpdateSources
		{
			get { return update_sources; }
			set { update_sources = value; }
		}

		private Kjs.AppLife.Update.Controller.UpdateController KjsUpdateController = new Kjs.AppLife.Update.Controller.UpdateController();

		public UpdateController()
		{

		}

		/// <summary>
		/// Checks if an update is available.
		/// </summary>
		public bool CheckForUpdate()
		{
			// Init runs before every operation, so property changes made after construction take
			// effect on the next call.
			Init();

			return KjsUpdateController.CheckForUpdate();
		}

		/// <summary>
		/// Simple checks if an update is available.
		/// </summary>
		public bool IsUpdateAvailable()
		{
			Init();

			return KjsUpdateController.CheckForUpdate();
		}

		/// <summary>
		/// Makes the application checking
		/// for an updates and download it if it's available.
		/// Doesn't install an updates, showing a wizard or
		/// notificate user other way.
		/// </summary>
		public void CheckUpdateDownload()
		{
			Init();

			if (KjsUpdateController.CheckForUpdate())
			{
				KjsUpdateController.DownloadUpdate();
			}
		}

		/// <summary>
		/// Checks for update and interact with user if an
		/// update is available (shows an wizard which
		/// guides user through an update process).
		/// </summary>
		public void UpdateInteractive()
		{
			Init();

			KjsUpdateController.UpdateInteractive();
		}

		public void ScheduleUpdateDownloadAndInstallation()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Releases the wrapped AppLife controller; this instance must not be used afterwards.
			KjsUpdateController.Dispose();
		}

		#endregion

		/// <summary>
		/// Initialize instance of Kjs.AppLife. Sets all needed properties accorting
		/// to the list of the properties above.
		/// </summary>
		public void Init()
		{
			// ProductId must be a valid Guid string, or the Guid constructor throws. Every check,
			// download or wizard call then fails before reaching AppLife.
			KjsUpdateController.ApplicationId = new Guid(product_id);
			log.DebugFormat(StringsVerifier.LoggedDebugString("Current product ID is '{0}'"), product_id);

			KjsUpdateController.Version = product_version;
			log.DebugFormat(StringsVerifier.LoggedDebugString("Current version is '{0}'"), product_version);

			KjsUpdateController.PublicKeyToken = public_key_token;
			log.DebugFormat(StringsVerifier.LoggedDebugString("Public key token: '{0}'"), public_key_token);

			// Only the first source is used. With no sources, UpdateLocation keeps whatever the
			// AppLife controller already had.
			if (update_sources.Length > 0)
			{
				string update_location = update_sources[0].Url;
				log.DebugFormat(StringsVerifier.LoggedDebugString("UpdateLocation is '{0}'"), update_location);
				// This throws for relative paths or malformed text, so each source Url must be an
				// absolute URI or UNC path.
				System.Uri uri = new Uri(update_location);
				string platform_spoecific_update_location = string.Empty;

				if (uri.IsUnc)
				{
					// UNC shares are plain file paths, so the subfolder is appended with a path
					// separator: "\\server\share" gives "\\server\share\win".
					platform_spoecific_update_location = System.IO.Path.Combine(update_location, platform_specific_subfolder_name);
				}
				else
				{
					System.Uri base_uri = uri.AbsoluteUri.EndsWith("/") ? uri : new Uri(uri.AbsoluteUri + "/");
					platform_spoecific_update_location = (new Uri(base_uri, platform_specific_subfolder_name)).ToString();
				}

				log.DebugFormat(StringsVerifier.LoggedDebugString("Platform-specific UpdateLocation is '{0}'"), platform_spoecific_update_location);
				KjsUpdateController.UpdateLocation = platform_spoecific_update_location;
			}
		}
	}
}
