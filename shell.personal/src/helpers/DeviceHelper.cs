/*
 * Adapts the shared workspace device helper so that a logical device wraps no more than one
 * physical device and keeps only one PPG channel. RemakeDevice runs the device-count check first,
 * so the pruning only happens once that check has passed. Device enumeration also searches
 * external assemblies, and the personal plotter interface is reported as the preferred plotter
 * type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.common.data;
using gui = TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.shell.physio.common.workspace;

namespace TorreNia.LanveMex.shell.personal.helpers
{
    public class DeviceHelper : TorreNia.LanveMex.shell.physio.common.workspace.DeviceHelper
    {
        static DeviceHelper() { }

        public DeviceHelper( System.Windows.Forms.Form gui_thread_form ) : base(gui_thread_form)
        {
        }

        protected override void RemakeDevice( device.logical.IDevice log_device,
                                              string[] required_channel_types,
                                              Patient patient)
        {
            CheckPhysicalDevicesCount(log_device);
            List<IChannel> allChannelsToRemove = new List<IChannel>();
            device.hardware.channels.IPPGChannel ppgChannel = null;
            foreach ( IChannel ch in log_device.GetChannels() )
            {
                // Keeps the first PPG channel found and marks every other channel for removal, so
                // channels [ECG, PPG1, PPG2] leave only PPG1.
                if (ch is device.hardware.channels.IPPGChannel && null == ppgChannel)
                {
                    ppgChannel = (device.hardware.channels.IPPGChannel)ch;
                } else
                {
                    allChannelsToRemove.Add(ch);
                }
            }
            // Removal runs in a second loop so the device's channels are not changed while the
            // first loop walks them.
            foreach(IChannel ch in allChannelsToRemove)
            {
                log_device.RemoveChannel(ch);
            }
        }

        private void CheckPhysicalDevicesCount( device.logical.IDevice log_device )
        {
            // With more than one physical device this never returns normally: OK throws a retry
            // request and any other answer throws a cancellation.
            if ( log_device.GetDevices().Length > 1 )
            {
                System.Windows.Forms.DialogResult dr = gui.MessageBox.Show(resources.multiple_devices_warning,
                                                                 MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1,
                                                                 MessageBoxIcon.Warning);
                log_device.Close();//close multiple device in both cases
                if (System.Windows.Forms.DialogResult.OK == dr)
                {
                    throw new DeviceInitializationRetryRequestedByUserException();
                }
                else
                {
                    throw new DeviceInitializationCancelledByUserException();
                }
            }
        }


        protected override System.Type GetPreferredPlotterType( device.logical.IDevice log_device )
        {
            return typeof(TorreNia.LanveMex.monitor.plotter.IPlotterPersonal);
        }

        protected override IEnumerationParams GetEnumerationParams()
        {
            IEnumerationParams ep = base.GetEnumerationParams();
            // Only turns on the external-assembly search and keeps the rest of the base
            // parameters.
            ep.SearchExternalAssemblies = true;
            return ep;
        }

        /// <summary>
        /// Calls to this empty method are dropped in builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void EnableDeviceEmulatorInDebugConfigurationIfDeveloperNeedsIt() { }
    }
    
}
