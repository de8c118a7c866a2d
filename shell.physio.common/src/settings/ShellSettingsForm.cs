/*
 * Settings dialog that fills its controls from MainSettings on Load, hides the tabs and groups
 * whose flags are missing from VisibleCategories, and writes control values back into the same
 * Settings object on OK. Callers set both properties before showing the form, because Load reads
 * each of them once. The emulator path and the message reset are applied as soon as their buttons
 * are clicked, not on OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.device;

namespace TorreNia.LanveMex.shell.physio.common.settings {
  public partial class ShellSettingsForm: BaseAppForm {
    /// <summary>
    /// The setter keeps the caller's reference, so edits made by OK and by the browse button land
    /// in the caller's object.
    /// </summary>
    Settings m_MainSettings = Settings.NewInstance;
    /// <summary>
    /// Bit flags; each missing flag removes a tab or hides a group when the form loads.
    /// </summary>
    settings_category m_VisibleCategories = settings_category.All;
    public ShellSettingsForm() {
      InitializeComponent();
    }
    public Settings MainSettings {
      get {
        return m_MainSettings;
      }
      set {
        m_MainSettings = value;
      }
    }
    public settings_category VisibleCategories {
      get {
        return m_VisibleCategories;
      }
      set {
        m_VisibleCategories = value;
      }
    }

    /// <summary>
    /// The OK button's DialogResult closes the form; an exception resets it to None so the dialog
    /// stays open. Any fields written before the failing line keep their new values.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e) {
      try {
        m_MainSettings.device_settings.m_bEnableEmulator = m_enableEmulator.Checked;
        m_MainSettings.device_settings.m_bShowChannelSelectionDialog = m_showChannelSelectionDialog.Checked;

        // SelectedItem is null when no supported culture matched the stored name and the user
        // picked none; the stored name then stays.
        language_item item = (language_item)comboBox1.SelectedItem;
        if (item != null) {
          m_MainSettings.shell_settings.ShellUICultureName = item.Culture.Name;
        }

        m_MainSettings.shell_settings.FontSizeClass = fontSizeSelectionControl1.SelectedFontSizeClass;
        
        m_MainSettings.update_settings.AllowUpdates = checkBoxUpdatesEnabled.Checked;

      }
      catch {
        this.DialogResult = System.Windows.Forms.DialogResult.None;
      }
    }
    /// <summary>
    /// Wraps one supported culture name for the language combo box, which shows the culture's
    /// native name. CreateSpecificCulture turns a neutral name such as "de" into "de-DE".
    /// </summary>
    private class language_item {
      System.Globalization.CultureInfo m_Culture;
      public language_item(string culture_name) {
        m_Culture = System.Globalization.CultureInfo.CreateSpecificCulture(culture_name);
      }
      public System.Globalization.CultureInfo Culture {
        get {
          return m_Culture;
        }
      }
      public override string ToString() {
        if (Culture != null) {
          return Culture.NativeName;
        }
        return strings.Undefined;
      }
    }
    /// <summary>
    /// Tabs are removed or hidden before the controls are filled. Every control is still loaded, so
    /// OK writes unchanged values back for sections that are hidden.
    /// </summary>
    private void ShellSettingsForm_Load(object sender, System.EventArgs e) {
      /* hide not requested tabs */
      if ((m_VisibleCategories & settings_category.Device) == 0) {
        this.tabCtrl.TabPages.Remove(this.m_deviceSettingsTab);
      }
      if ((m_VisibleCategories & settings_category.Methods) == 0) {
        this.tabCtrl.TabPages.Remove(this.m_methodsSettingsTab);
      }
      if ((m_VisibleCategories & settings_category.AllShell) == 0) {
        this.tabCtrl.TabPages.Remove(this.m_shellSettingsTab);
      }
      else {
        if ((m_VisibleCategories & settings_category.ShellLanguage) == 0) {
          this.panelLanguage.Visible = false;
        }
        if ((m_VisibleCategories & settings_category.ShellFont) == 0) {
          this.groupBoxFontSize.Visible = false;
        }
        if ((m_VisibleCategories & settings_category.ShellInvisibleMessages) == 0) {
          this.groupBoxDisabledMessages.Visible = false;
        }
        /* labelSettingsEffectComment should be visible iff font OR language was displayed */
        if ((m_VisibleCategories & (settings_category.ShellFont | settings_category.ShellLanguage)) == 0) {
          this.labelSettingsEffectComment.Visible = false;
        }
      }
      if ((m_VisibleCategories & settings_category.Updates) == 0) {
        this.tabCtrl.TabPages.Remove(this.m_updateSettingsTab);
      }

      checkBoxUpdatesEnabled.Checked = m_MainSettings.update_settings.AllowUpdates;

      m_enableEmulator.Checked = m_MainSettings.device_settings.m_bEnableEmulator;
      textBoxPathToEmulators.Text = m_MainSettings.device_settings.m_strEmulatorPath;
      m_showChannelSelectionDialog.Checked = m_MainSettings.device_settings.m_bShowChannelSelectionDialog;

      string[] supported_cultures = ConfigManager.SupportedCultures;
      foreach (string sCulture in supported_cultures) {
        language_item item = new language_item(sCulture);
        this.comboBox1.Items.Add(item);
        // The stored name must equal the specific culture's name. A stored "de" never matches
        // "de-DE", which leaves nothing selected.
        if (item.Culture.Name == m_MainSettings.shell_settings.ShellUICultureName) {
          this.comboBox1.SelectedItem = item;
        }
      }
      fontSizeSelectionControl1.SelectedFontSizeClass = m_MainSettings.shell_settings.FontSizeClass;
    }

    private void btnBrowseForEmulators_Click(object sender, EventArgs e) {
      FolderBrowserDialog dialog = new FolderBrowserDialog();
      dialog.ShowNewFolderButton = false;
      dialog.SelectedPath = m_MainSettings.device_settings.m_strEmulatorPath;
      DialogResult result = dialog.ShowDialog(this);
      if (result == DialogResult.OK) {
        // The path goes straight into the settings object, so pressing Cancel afterwards does not
        // undo it.
        textBoxPathToEmulators.Text = m_MainSettings.device_settings.m_strEmulatorPath = dialog.SelectedPath;
      }
    }

    private void button1_Click(object sender, EventArgs e) {
      // Takes effect on click, whether the dialog then ends with OK or Cancel.
      XMessageBox.ResetAllMessagesStates();
    }

    private void checkBox1_CheckedChanged(object sender, EventArgs e) {

    }
  }
}
