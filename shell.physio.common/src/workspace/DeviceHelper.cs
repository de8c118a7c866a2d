#if INCLUDE_BIONEURO_CODE

using System;
using System.Windows.Forms;

using log4net;

using conf = TorreNia.LanveMex.common.config;
using data = TorreNia.LanveMex.common.data;
using dev = TorreNia.LanveMex.device.logical;
using devcap = TorreNia.LanveMex.device.hardware.capability;
using devhard = TorreNia.LanveMex.device.hardware;
using gui = TorreNia.LanveMex.common.gui;
using methods = TorreNia.LanveMex.methods;
using monitor = TorreNia.LanveMex.monitor;
using mess = TorreNia.LanveMex.common.gui.messagebox;
using ns = TorreNia.LanveMex.common.network;
using res = TorreNia.LanveMex.shell.physio.common.workspace;
using utils = TorreNia.LanveMex.common.utils;
using verif = TorreNia.LanveMex.common.verification;


namespace TorreNia.LanveMex.shell.physio.common.workspace {

/// <summary>
/// –¥–ª—è —Ä–∞–±–æ—Ç—ã —Å –±—É–¥—É—â–∏–º–∏ –≤–µ—Ä—Å–∏—è–º–∏ —É—Å—Ç—Ä–æ–π—Å—Ç–≤
/// </summary>
public abstract class DeviceHelper
{
    private Form gui_thread_form = TorreNia.LanveMex.common.App.MainForm;
    private ILog log = LogManager.GetLogger(typeof(DeviceHelper));

    private class find_device_background_result
    {
        public dev.IDevice device = null;
        public Exception exception = null;
    }

    private delegate find_device_background_result FindDevicesDelegate(string[] channels_types, string[] functions_types, ns.Computer c);

    public static void PerformDeviceCleanup()
    {
        GC.Collect();
    }

    public DeviceHelper(Form gui_thread_form_)
    {
        gui_thread_form = gui_thread_form_;
    }

    public virtual monitor::IPhysioDataDispatcher BuildPhysioMeasurementSystem(data::Patient p, ns::Computer c, methods::core.settings.IDeviceSettings settings)
    {
        dev::IDevice device = null;
        methods::core.settings.IDeviceSettings settings_candidate = (methods::core.settings.IDeviceSettings)settings.Clone();

        while (true)
        {
            if (!settings_candidate.IsDeviceNeeded)
            {
                return null;
            }
            try
            {
                device = this.GetDeviceForPatient(p, c, settings_candidate);
                break;
            }
            catch (DeviceInitializationRetryRequestedByUserException ex)
            {
                log.Info(verif::StringsVerifier.LoggedString(@"User requested to retry initialization of physiological data input device!"));
                continue;
            }
            catch (DeviceInitializationCancelledByUserException ex)
            {
                throw;
            }
            catch (dev::RequiredFunctionsNotFoundException ex)
            {
                throw;
            }
            catch (dev::RequiredChannelsNotFoundException ex)
            {
                // the failed channels should be removed from settings_candidate,
                // so that the device can be remade successfully
                string NotFoundTypesText = string.Empty;

                string FriendlyName;
                monitor::DeviceSupport DS = monitor::DeviceSupport.GetInstance();
                for (int i = 0; i < ex.NotFoundDataTypes.Length; i++)
                {
                    FriendlyName = DS.GetFriendlyDataTypeName(ex.NotFoundDataTypes[i]);

                    NotFoundTypesText += @"    " + FriendlyName + System.Environment.NewLine;
                }

                string MessageText = string.Format(res.resources.physio_channels_not_found_template, NotFoundTypesText);
                DialogResult result = mess::MessageBox.Show
                    (
                    MessageText,
                    MessageBoxButtons.AbortRetryIgnore,
                    MessageBoxDefaultButton.Button2,
                    MessageBoxIcon.Warning
                    );

                switch (result)
                {
                    case DialogResult.Abort:
                        {
                            throw;
                        }
                    case DialogResult.Retry:
                        {
                            continue;
                        }
                    case DialogResult.Ignore:
                    default:
                        {
                            // continue with less number of channels
                            RemoveSignalTypes(settings_candidate, ex.NotFoundDataTypes);
                            continue; //resume cycle, try building physio data monitor again!
                        }
                } //switch
            }
            break;
        } //while (true)

        return GetMonitorForPatientAndDevice(p, device, this.GetPreferredPlotterType(device), gui_thread_form);
    }

    /// <summary>
    /// –£–º–µ–Ω—å—à–∞–µ—Ç —á–∏—Å–ª–æ –∫–∞–Ω–∞–ª–æ–≤ –≤ —É–∫–∞–∑–∞–Ω–Ω–æ–º –Ω–∞—Å—Ç—Ä–æ–µ—á–Ω–æ–º –æ–±—ä–µ–∫—Ç–µ, –∏—Å–∫–ª—é—á–∞—è –∫–∞–Ω–∞–ª—ã,
    /// —Ö–∞—Ä–∞–∫—Ç–µ—Ä–∏—Å—Ç–∏–∫–∏ –∫–æ—Ç–æ—Ä—ã—Ö –Ω–µ –æ–±—Å–ª—É–∂–∏–≤–∞–µ–º—ã —É–∫–∞–∑–∞–Ω–Ω—ã–º –∏–∑–º–µ—Ä–∏—Ç–µ–ª—å–Ω—ã–º –ø—Ä–∏–±–æ—Ä–æ–º
    /// </summary>
    private static void RemoveSignalTypes(
        methods::core.settings.IDeviceSettings settings,
        string[] DataTypesToBeRemoved)
    {
        // create internal copy
        System.Collections.ArrayList /* of string */ RemoveList = new System.Collections.ArrayList(DataTypesToBeRemoved);

        System.Collections.ArrayList /* of string */ ResultingSignalTypeList = new System.Collections.ArrayList();

        foreach (string signal_type in settings.SignalTypes)
        {
            if (!RemoveList.Contains(signal_type))
            {
                ResultingSignalTypeList.Add(signal_type);
            }
        }

        // save modified types
        settings.SignalTypes = (string[])ResultingSignalTypeList.ToArray(typeof(string));
    }

    private dev::IDevice GetDeviceForPatient(data::Patient p, ns::Computer c, methods::core.settings.IDeviceSettings s)
    {
        string[] channels_types = null;
        string[] functions_types = null;

        if (s == null)
        {
            throw new ArgumentNullException(@"IDeviceSettings s");
        }

        channels_types = s.SignalTypes;
        functions_types = s.DeviceFunctions;

        return this.MakeDevice(
            channels_types,
            functions_types,
            c,
            p);
    }

    protected virtual void RemakeDevice(
        dev::IDevice log_device,
        string[] required_channel_types,
        data::Patient patient)
    {
    }

    private find_device_background_result FindDevicesInBackground(string[] channels_types, string[] functions_types, ns::Computer c)
    {
        conf::ConfigManager.SetUserSelectedCultureForCurrentThread();

        find_device_background_result result = new find_device_background_result();

        try
        {
            if (c == null)
            {
                result.device = TorreNia.LanveMex.device.logical.DeviceManager.MakeDevice(
                    this.GetEnumerationParams(),
                    channels_types,
                    functions_types);
            }
            else
            {
                result.device = TorreNia.LanveMex.device.logical.DeviceManager.MakeDevice(
                    this.GetEnumerationParams(),
                    channels_types,
                    functions_types,
                    c.Name,
                    c.RpcPort);
            }
        }
        catch (Exception ex)
        {
            result.exception = ex;
        }

        return result;
    }

    protected virtual devhard::IEnumerationParams GetEnumerationParams()
    {
        return TorreNia.LanveMex.device.logical.DeviceManager.EnumerationModesFactory.ForceEnumerateWellKnownOnly;
    }

    private dev::IDevice FindDevices(string[] channels_types, string[] functions_types, ns::Computer c)
    {
        FindDevicesDelegate device_finder = new FindDevicesDelegate(this.FindDevicesInBackground);

        IAsyncResult async_result = device_finder.BeginInvoke(channels_types, functions_types, c, null, null);

        using (TorreNia.LanveMex.common.gui.forms.WaitForm.ShowInMainAppForm(res.resources.FindingDevices))
        {
            utils::Waiter.WaitAsyncCompletionAndDoEvents(async_result);
        }

        find_device_background_result device_finder_result = device_finder.EndInvoke(async_result);

        if (device_finder_result.exception != null)
        {
            log.Error(device_finder_result.exception);

            if (c != null)
            {
                throw DeviceNotFoundOnWorkstationException.NotFoundOnRemoteMachine(
                    c,
                    device_finder_result.exception
                    );
            }
            else
            {
                throw DeviceNotFoundOnWorkstationException.NotFoundOnLocalMachine(
                    device_finder_result.exception
                    );
            }
        }

        return device_finder_result.device;
    }

    private dev::IDevice MakeDevice(string[] channels_types, string[] functions_types, ns::Computer c, data::Patient patient)
    {

        dev::IDevice dev = FindDevices(channels_types, functions_types, c);

        if (dev != null)
        {
            RemakeDevice(dev, channels_types, patient);
        }

        return dev;
    }

    private static TorreNia.LanveMex.monitor.IPhysioDataDispatcher GetMonitorForPatientAndDevice(
        data::Patient p,
        dev::IDevice device,
        Type plotter_type,
        Form thread_form)
    {
        return new TorreNia.LanveMex.monitor.PhysioDataDispatcher(
            device,
            plotter_type,
            thread_form);
    }

    protected virtual Type GetPreferredPlotterType(dev::IDevice log_device)
    {
        if (log_device.GetChannels().Length == 1)
        {
            return typeof(TorreNia.LanveMex.monitor.plotter.IPlotterPersonal);
        }

        return typeof(TorreNia.LanveMex.monitor.plotter.IPlotterProfessional);
    }
}

}

#endif
