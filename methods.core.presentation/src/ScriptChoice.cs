/*
 * A user control for choosing a script for one method. Init must be called before the control is
 * useful: it collects the method's parameters through a delegate into ScriptParams, lists the
 * standard scripts from the enumerator, and then loads the user's script list from an XML file
 * named after the method id. User scripts live both in m_Scripts, which is what gets saved, and in
 * the combo box, which is what is shown; standard scripts are only added to the combo box, so they
 * are never written to the list file. The create, add, edit and delete buttons change both
 * collections and then save the list again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using log4net;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.methods.core.presentation.script.controls;
using TorreNia.LanveMex.methods.core.presentation.script.standard;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.methods.core.presentation.script
{
	public partial class ScriptChoice : System.Windows.Forms.UserControl
	{
		private ILog log = LogManager.GetLogger(typeof(ScriptChoice));
		/// <summary>
		/// Set by Init to the "scripts" folder under the method settings folder; until then it is
		/// empty.
		/// </summary>
		string PathToScripts = string.Empty;

		public ScriptChoice()
		{
			// At construction StandardScriptEnumerator has not been set yet, so AddStandardScripts
			// adds nothing here and the real list is built in Init.
			InitializeComponent();
			AddStandardScripts();
			SelectDefaultScript();
		}

		/// <summary>
		/// Holds only the user's scripts, which are the ones saved to XmlFileName; Init replaces it
		/// with the list loaded from disk.
		/// </summary>
		private ScriptInfoList m_Scripts = new ScriptInfoList();
		/// <summary>
		/// Starts empty and is filled by Init from the parameter delegate; the Get*Params helpers
		/// filter it by kind.
		/// </summary>
		public ParamArray ScriptParams 
			= new ParamArray(ParamKind.None, "", "", null, null);

		private bool m_bInitialized;
		public bool Initialized
		{
			get
			{
				return m_bInitialized;
			}
		}

		/// <summary>
		/// Reading gives an empty string when nothing is selected; writing an id that matches no
		/// item falls back to the default script.
		/// </summary>
		public string SelectedScriptId
		{
			get
			{
				return GetSelectedScriptId();
			}
			set
			{
				SelectScriptById(value);
			}
		}

		public ScriptInfo GetSelectedScript()
		{
			// The `as` cast gives null both when nothing is selected and when the selected item is
			// not a ScriptInfo.
			ScriptInfo si = comboBox1.SelectedItem as ScriptInfo;
			if (si == null)
			{
				return null;
			}
			return si;
		}

		private string GetSelectedScriptId()
		{
			if (GetSelectedScript() == null)
			{
				return string.Empty;
			}
			return GetSelectedScript().id;
		}

		private void SelectScriptById(string id)
		{
			foreach (ScriptInfo si in comboBox1.Items)
			{
				if (si.id == id)
				{
					comboBox1.SelectedItem = si;
					return;
				}
			}
			SelectDefaultScript();
		}

		/// <summary>
		/// A script flagged as default wins, even if a standard script comes before it. Otherwise
		/// the first standard script is chosen, and if there is none the selection is cleared to
		/// null.
		/// </summary>
		private void SelectDefaultScript()
		{
			// выбираем сценарий
			ScriptInfo firststandard = null;
			foreach (ScriptInfo si in comboBox1.Items)
			{
				if (si.is_standard && (firststandard == null))
				{
					firststandard = si;
				}
				if (si.is_default)
				{
					comboBox1.SelectedItem = si;
					return;
				}
			}
			comboBox1.SelectedItem = firststandard;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private ParamArray GetReferences()
		{
			// Each of these helpers picks one kind of parameter out of ScriptParams and labels the
			// result, so the editor receives four separate groups.
			ParamArray refs = ParamArray.GetParamsOfType(ScriptParams, ParamKind.References);
			refs.Name = "References";
			refs.Comment = "References";
			return refs;
		}

		/// <summary>
		/// Создает список входных параметров
		/// </summary>
		/// <returns>Массив входных параметров</returns>
		private ParamArray GetInputParams()
		{
			ParamArray input_params = ParamArray.GetParamsOfType(
				ScriptParams, ParamKind.Input);
			input_params.Name = "Input";
			input_params.Comment = "InputInfo";
			return input_params;
		}

		/// <summary>
		/// Создает список выходных параметров
		/// </summary>
		/// <returns>Массив выходных параметров</returns>
		private ParamArray GetOutputParams()
		{
			ParamArray input_params = ParamArray.GetParamsOfType(
				ScriptParams, ParamKind.Output);
			input_params.Name = "Output";
			input_params.Comment = "OutputInfo";
			return input_params;
		}


		/// <summary>
		/// Создает список вспомогательных параметров
		/// </summary>
		/// <returns>Массив вспомогательных параметров</returns>
		private ParamArray GetHelpers()
		{
			ParamArray helpers = ParamArray.GetParamsOfType(
				ScriptParams, ParamKind.Helper);
			helpers.Name = "Helpers";
			helpers.Comment = "HelpersInfo";
			return helpers;
		}

		/// <summary>
		/// Keeps the saved list and the combo box in step and selects the new item; the caller
		/// still has to save the list.
		/// </summary>
		private void AddScript(ScriptInfo new_script)
		{
			m_Scripts.Scripts.Add(new_script);
			comboBox1.Items.Add(new_script);
			comboBox1.SelectedItem = new_script;
		}

		internal void RemoveScript(ScriptInfo script)
		{
			m_Scripts.Scripts.Remove(script);
			comboBox1.Items.Remove(script);
			SelectDefaultScript();
			SaveScriptList();
		}

		/// <summary>
		/// Nothing is written to disk until the user accepts the properties dialog; cancelling
		/// either dialog leaves no file and no list entry. Once accepted, an empty script document
		/// is saved at the script's path and then the list is saved.
		/// </summary>
		private void on_NewScript(object sender, EventArgs e)
		{
			string new_filename = GetFileNameForNewScript();
			if (new_filename == null)
			{
				return;
			}
			ScriptInfo new_script = new ScriptInfo(System.Guid.NewGuid().ToString(),
				new_filename);

			bool accepted = ScriptEditorHelper.EditScriptProperties(new_script);
			if (!accepted)
			{
				return;
			}

			XmlDocument doc = Names.DefaultScript.CreateEmptyScript(
				new_script.id,
				StringsVerifier.InvalidString("User")
				);

			doc.Save(new_script.path);
			AddScript(new_script);

			SaveScriptList();
		}

		/// <summary>
		/// Returns null when the dialog is cancelled or the chosen file already exists, so a new
		/// script never replaces an existing file.
		/// </summary>
		private static string GetFileNameForNewScript()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "Выберите папку для нового сценария и введите имя файла";
			dlg.Filter = "Файлы сценариев LanveMex (*.bms)|*.bms";
			dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			dlg.CheckPathExists = true;
			dlg.DefaultExt = "bms";
			DialogResult dr = dlg.ShowDialog();
			if (dr != DialogResult.OK)
			{
				return null;
			}

			if (File.Exists(dlg.FileName))
			{
				MessageBox.Show("Файл уже существует, выберите другое имя файла!");
				return null;
			}

			return dlg.FileName;
		}

		/// <summary>
		/// Registers a script file that already exists; unlike on_NewScript it writes no script
		/// file, only the updated list.
		/// </summary>
		private void on_AddScript(object sender, EventArgs e)
		{
			string new_filename = GetFileNameForNewExistingScript();
			if (new_filename == null)
			{
				return;
			}
			ScriptInfo new_script_info = new ScriptInfo();
			new_script_info.path = new_filename;
			new_script_info.id = System.Guid.NewGuid().ToString();
			new_script_info.name = StringsVerifier.InvalidString("Новый сценарий");

			bool accepted = ScriptEditorHelper.EditScriptProperties(new_script_info);
			if (!accepted)
			{
				return;
			}

			AddScript(new_script_info);

			SaveScriptList();
		}

		/// <summary>
		/// Returns null when the dialog is cancelled or the chosen file does not exist.
		/// </summary>
		private static string GetFileNameForNewExistingScript()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Выбрать существующий сценарий";
			dlg.Filter = "Файлы сценариев LanveMex (*.bms)|*.bms";
			dlg.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			dlg.CheckPathExists = dlg.CheckFileExists = true;
			DialogResult dr = dlg.ShowDialog();
			if (dr != DialogResult.OK)
			{
				return null;
			}

			if (!File.Exists(dlg.FileName))
			{
				TorreNia.LanveMex.common.gui.messagebox.MessageBox.Show(
					StringsVerifier.InvalidString("Файл не существует, выберите существующий файл или нажмите кнопку \"Создать\"!"));
				return null;
			}

			return dlg.FileName;
		}

		private void on_EditScript(object sender, EventArgs e)
		{

			if (GetSelectedScript() == null)
			{
				return;
			}

			// The editor gets the selected script plus the input, output, helper and reference
			// groups filtered from ScriptParams.
			ScriptEditorHelper.EditScript(
				this,
				GetSelectedScript(),
				GetInputParams(),
				GetOutputParams(),
				GetHelpers(),
				GetReferences());
			SaveScriptList();
		}

		private void on_DeleteScript(object sender, EventArgs e)
		{
			if (GetSelectedScript() == null)
			{
				return;
			}

			// Default and standard scripts cannot be removed this way, even though the button
			// stays enabled for standard ones.
			if (GetSelectedScript().is_default)
			{
				return;
			}

			if (GetSelectedScript().is_standard)
			{
				return;
			}

			if (DialogResult.Yes != MessageBox.Show(
				"Вы действительно хотите удалить сценарий из списка?",
				ConfigManager.DefaultMessageBoxCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation,
				MessageBoxDefaultButton.Button2))
			{
				return;
			}

			ScriptInfo si_to_delete = GetSelectedScript();
			// item was just removed from selection, so remember what to delete
			RemoveScript(si_to_delete);

			// Removing from the list and deleting the file are asked separately, so a user can
			// drop an entry and still keep its file.
			if (DialogResult.Yes == MessageBox.Show(
				"Удалить файл с диска?",
				ConfigManager.DefaultMessageBoxCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation,
				MessageBoxDefaultButton.Button2))
			{

				File.Delete(si_to_delete.path);
			}

			SaveScriptList();
		}

		/// <summary>
		/// Загружает список сценариев и настроек, на основе сигнатур параметров
		/// </summary>
		/// <param name="method_id">идентификатор методики</param>
		/// <param name="paramsdelegate">делегат, заполняющий параметры</param>
		/// <param name="standard_script_enumerator">перечислитель стандартных сценариев</param>
	    public void Init(string method_id, GetParamsDelegate paramsdelegate, IStandardScriptEnumerator standard_script_enumerator)
		{
			// The flag is set at the very start, before any of the loading below has run.
			m_bInitialized = true;
			StandardScriptEnumerator = standard_script_enumerator;

			ParamArray InitialParams = new ParamArray(ParamKind.None, "", "", null, null);
			// The delegate fills a temporary array, whose entries are then appended to
			// ScriptParams.
			paramsdelegate(InitialParams);

			foreach (ParamArray pp in InitialParams)
			{
				ScriptParams.Add(pp);
			}

			AddStandardScripts();

			// Список сценариев хранится в папке scripts внутри папки настроек методик
			PathToScripts = Path.Combine ( ConfigManager.GetMethodSettingsFolder(), "scripts");
			// Creates the folder on first use; when it already exists the call does nothing.
			Directory.CreateDirectory(PathToScripts);

			// For a method id such as "abc" the list file is scripts/abc.xml under the method
			// settings folder.
			XmlFileName = 
				Path.Combine(PathToScripts,
				method_id + ".xml");

				LoadScriptList();
			
			// Standard scripts were added by AddStandardScripts just above, so user scripts appear
			// after them in the combo box.
			comboBox1.Items.AddRange(
				m_Scripts.Scripts.ToArray(typeof(object))
				as object[]
				);

			SelectDefaultScript();
		}

		IStandardScriptEnumerator StandardScriptEnumerator;

		private void ScriptChoice_Load(object sender, EventArgs e)
		{
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{

			ScriptInfo si = comboBox1.SelectedItem as ScriptInfo;
			if (si != null)
			{
				// A standard script keeps Delete enabled here; on_DeleteScript then refuses to
				// delete it.
				this.btnDelete.Enabled = !si.is_default;
				this.btnChange.Enabled = true;
				this.richTextBox1.Text = si.comment;
			}
			else
			{
				this.btnChange.Enabled = false;
				this.btnDelete.Enabled = false;
				this.richTextBox1.Text = "";
			}
		}

		private void LoadScriptList()
		{
			m_Scripts = ScriptInfoList.LoadScriptList(XmlFileName);
		}

		private void SaveScriptList()
		{
			ScriptInfoList.SaveScriptList(m_Scripts, XmlFileName);
		}

		/// <summary>
		/// Appends the abbreviations for the builtin, standard and default flags, in that order and
		/// joined by ", ". For a script that is builtin and default but not standard, the name
		/// becomes the name, then a space, then both abbreviations in brackets. A script with none
		/// of the flags keeps its name unchanged.
		/// </summary>
		private void ModifyNameForStandardScript(ScriptInfo si)
		{
			List<string> extra_info_list = new List<string>(3);
			if (si.is_builtin)
			{
				extra_info_list.Add(strings.builtin_abbreviated);
			}
			if (si.is_standard)
			{
				extra_info_list.Add(strings.standard_abbreviated);
			}
			if (si.is_default)
			{
				extra_info_list.Add(strings.default_abbreviated);
			}

			string extra_info = string.Empty;
			foreach (string extra_info_part in extra_info_list)
			{
				if (0 < extra_info.Length)
				{
					extra_info+= ", ";
				}
				extra_info += extra_info_part;
			}

			if (extra_info.Length > 0)
			{
				si.name = string.Format("{0} ({1})", si.name, extra_info);
			}
		}

		/// <summary>
		/// Does nothing while no enumerator is set, as is the case when the constructor runs.
		/// </summary>
		private void AddStandardScripts()
		{
			if (StandardScriptEnumerator != null)
			{

				IScriptHandler[] handlers = StandardScriptEnumerator.AllScripts;

				foreach (IScriptHandler sh in handlers)
				{
					ScriptInfo si = ScriptInfo.GetExternalOrBuiltInStandardScript(sh);
					ModifyNameForStandardScript(si);
					comboBox1.Items.Add(si);
				}
			}
		}
	}
}
