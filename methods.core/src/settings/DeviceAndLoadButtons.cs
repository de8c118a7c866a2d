/*
 * A control that shows the test's signal types as checkable items and offers an extra-load menu.
 * Setting DeviceSettings or RequiredDeviceSettings stores a copy and rebuilds the list from both.
 * Reading DeviceSettings gives back a copy of the stored device settings, with the checked items
 * as its SignalTypes. The ItemCheck handler keeps required items checked. UpdateLoadButton runs
 * after each change of the load state and sets the button's visibility and caption.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using TorreNia.LanveMex.methods.core.data;

    /// <summary>
    /// Part of a test settings page: the signals the test records (the required ones cannot be unchecked) and a
    /// button that picks the extra load (shown when LoadSettingsButtonVisible and extra-load settings are given).
    /// </summary>
    public class DeviceAndLoadButtons : UserControl
    {
        private CheckedListBox m_Signals = new CheckedListBox();
        private Button m_LoadButton = new Button();
        private ContextMenuStrip m_LoadMenu = new ContextMenuStrip();
        /// <summary>
        /// Parallel to the list items by index: item i shows the friendly name of m_SignalTypes[i].
        /// This lets the handlers map an index back to a type name.
        /// </summary>
        private List<string> m_SignalTypes = new List<string>();
        private BasicDeviceSettings m_Device = new BasicDeviceSettings();
        private BasicDeviceSettings m_Required = new BasicDeviceSettings();
        private IExtraLoadSettings m_ExtraLoad;
        private bool m_bLoadButtonVisible = true;

        public DeviceAndLoadButtons()
        {
            m_Signals.Dock = DockStyle.Fill;
            m_Signals.CheckOnClick = true;
            m_Signals.ItemCheck += new ItemCheckEventHandler(m_Signals_ItemCheck);
            m_LoadButton.Dock = DockStyle.Bottom;
            m_LoadButton.Text = "Extra load...";
            // The menu opens just below the button's lower-left corner.
            m_LoadButton.Click += delegate { m_LoadMenu.Show(m_LoadButton, 0, m_LoadButton.Height); };
            foreach (ExtraLoadTypes type in Enum.GetValues(typeof(ExtraLoadTypes)))
            {
                // Each menu item's handler captures its own copy of the enum value.
                ExtraLoadTypes t = type;
                m_LoadMenu.Items.Add(type.ToString(), null, delegate { SelectExtraLoad(t); });
            }
            Controls.Add(m_Signals);
            Controls.Add(m_LoadButton);
            UpdateLoadButton();
        }

        public IDeviceSettings DeviceSettings
        {
            get
            {
                // Starting from the stored settings keeps their DeviceFunctions; only SignalTypes
                // is replaced, by the checked items in list order. Example: required {A}, device
                // {B, A} gives the list A, B; with B unchecked the result has SignalTypes {A}.
                BasicDeviceSettings result = new BasicDeviceSettings(m_Device);
                List<string> types = new List<string>();
                for (int i = 0; i < m_SignalTypes.Count; ++i)
                    if (m_Signals.GetItemChecked(i))
                        types.Add(m_SignalTypes[i]);
                result.SignalTypes = types.ToArray();
                return result;
            }
            set
            {
                // Null becomes empty settings. Copying means later changes to the given object do
                // not reach the control.
                m_Device = value == null ? new BasicDeviceSettings() : new BasicDeviceSettings(value);
                FillSignals();
            }
        }

        public IDeviceSettings RequiredDeviceSettings
        {
            get { return m_Required; }
            set
            {
                m_Required = value == null ? new BasicDeviceSettings() : new BasicDeviceSettings(value);
                FillSignals();
            }
        }

        public IExtraLoadSettings ExtraLoadSettings
        {
            get { return m_ExtraLoad; }
            set
            {
                m_ExtraLoad = value;
                UpdateLoadButton();
            }
        }

        public bool LoadSettingsButtonVisible
        {
            get { return m_bLoadButtonVisible; }
            set
            {
                m_bLoadButtonVisible = value;
                UpdateLoadButton();
            }
        }

        private void FillSignals()
        {
            m_SignalTypes.Clear();
            m_Signals.Items.Clear();
            // Required types come first, then device types. A type already listed is skipped, so
            // one in both sets appears once, at its required position. Every item is added
            // checked, so each set re-checks all signals.
            foreach (string[] types in new string[][] { m_Required.SignalTypes, m_Device.SignalTypes })
                foreach (string type in types)
                    if (!m_SignalTypes.Contains(type))
                    {
                        m_SignalTypes.Add(type);
                        m_Signals.Items.Add(PhysioSignal.FriendlyTypeNameFromSignalTypeName(type), true);
                    }
        }

        private void m_Signals_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Forcing NewValue reverts any attempt to uncheck a required item, whether by a click
            // or by code.
            if (Array.IndexOf(m_Required.SignalTypes, m_SignalTypes[e.Index]) >= 0)
                e.NewValue = CheckState.Checked;
        }

        private void SelectExtraLoad(ExtraLoadTypes type)
        {
            m_ExtraLoad.ExtraLoadType = type;
            // Choosing None switches the extra load off; any other type switches it on.
            m_ExtraLoad.UseExtraLoad = type != ExtraLoadTypes.None;
            UpdateLoadButton();
        }

        private void UpdateLoadButton()
        {
            // Hidden unless the visibility flag is set and extra-load settings exist. When the
            // extra load is off, the caption shows None whatever type is stored.
            m_LoadButton.Visible = m_bLoadButtonVisible && m_ExtraLoad != null;
            if (m_ExtraLoad != null)
                m_LoadButton.Text = "Extra load: " + (m_ExtraLoad.UseExtraLoad ? m_ExtraLoad.ExtraLoadType : ExtraLoadTypes.None);
        }
    }
}
