/*
 * Declares what an update controller offers: product identity, version, key token and update
 * sources, plus update checks, interactive updates, scheduled installation and disposal.
 */
using System;
using log4net;

namespace TorreNia.LanveMex.update.core
{    
    public interface IUpdateController: IDisposable
    {
        string ProductId { get; set; }   
	    string PublicKeyToken {get; set;}
        Version ProductVersion { get; set; }
        UpdateSourceInfo[] UpdateSources { get; set; }
        
		/// <summary>        
		/// Check and install update (interactive)
		/// </summary>
        void UpdateInteractive();        
        bool IsUpdateAvailable();
        void ScheduleUpdateDownloadAndInstallation();
    }
}
