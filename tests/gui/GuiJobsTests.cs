/*
 * Tests the program's GUI helpers and the security account code. Modal dialogs block the test
 * thread inside ShowDialog, so a test first arms OnDialog with a callback and then opens the
 * dialog. OnDialog's timer finds the dialog from the message loop, and the callback reads its
 * controls and clicks a button that closes it. Once the call returns, the test asserts on the
 * values the callback captured. Other tests build plain forms and pump messages with
 * Application.DoEvents, and the last test compiles and runs a small program to see which actions
 * are found next to it.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LanveMex.Security.Core;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.forms.arrangement;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.gui.status;
using TorreNia.LanveMex.common.gui.utils;
using TorreNia.LanveMex.security;
using Microsoft.CSharp;
using Xunit;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;
using Timer = System.Windows.Forms.Timer;
using static TorreNia.LanveMex.tests.TestControls;

namespace TorreNia.LanveMex.tests.gui
{
	/// <summary>
	/// Action subclass whose id, gui-test-action, is what the compiled probe in the account test
	/// must print to show that the scan found this class in the test assembly.
	/// </summary>
	public class GuiTestAction : TorreNia.LanveMex.security.Action
	{
		public GuiTestAction() : base("gui-test-action", "test", "found next to the program")
		{
		}
	}

	/// <summary>
	/// Jobs of common.gui and security; dialogs are driven from a timer.
	/// </summary>
	public class GuiJobsTests
	{
		// Runs act on the first shown form of type T, from the message loop (the caller blocks in ShowDialog).
		private static void OnDialog<T>(Action<T> act) where T : Form
		{
			// A Windows Forms timer ticks on the thread that pumps messages, so its handler runs
			// inside the loop that ShowDialog starts; OnDialog therefore has to be called before
			// the dialog is opened.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						// Stopping the timer first means the callback runs once, for the first
						// matching form, even if later ticks would find that form again.
						timer.Stop();
						T found = (T)form;
						// BeginInvoke posts the callback instead of running it inside the tick, so
						// it runs after the handler has returned and while the dialog is handling
						// messages; found keeps the cast form for the closure.
						form.BeginInvoke((MethodInvoker)delegate { act(found); });
						return;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void MessageBoxReturnsClickedAnswerTimesOutAndRemembersDontShowAgain()
		{
			// The starting values are the opposite of what the assertions expect, so the test
			// fails if the callback never ran.
			string text = null;
			bool noVisible = false, okVisible = true;
			OnDialog<XMessageBox>(box =>
			{
				text = Find<Label>(box, "lblText").Text;
				noVisible = Find<Button>(box, "buttonNo").Visible;
				okVisible = Find<Button>(box, "buttonOK").Visible;
				Find<Button>(box, "buttonYes").PerformClick();
			});
			// Button2 is the default here, so a Yes result can only come from the callback's
			// click.
			Assert.Equal(DialogResult.Yes, MessageBox.Show(null, "Start the test?", MessageBoxButtons.YesNo,
				MessageBoxDefaultButton.Button2, MessageBoxIcon.Question));
			Assert.Equal("Start the test?", text);
			Assert.True(noVisible);
			Assert.False(okVisible);

			// the timeout answers with the default button
			Assert.Equal(DialogResult.No, XMessageBox.ShowDialog("Closes itself", "c", null, 300, null, false,
				MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2));

			// With a timeout of 0 the test relies on this click to close the box; ticking the
			// check box first stores the No answer under the key gui.test.
			OnDialog<XMessageBox>(box =>
			{
				Find<CheckBox>(box, "cbDontShowAnyMore").Checked = true;
				Find<Button>(box, "buttonNo").PerformClick();
			});
			Assert.Equal(DialogResult.No, XMessageBox.ShowDialog("Remember me", "c", null, 0, "gui.test", false,
				MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1));
			// remembered: answered without the box (shown, it would time out with Yes)
			Assert.Equal(DialogResult.No, XMessageBox.ShowDialog("Remember me", "c", null, 2000, "gui.test", false,
				MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1));

			// Clearing the stored answers makes the same call show the box again; no callback is
			// armed, so the box closes after 300 with its default Button1, Yes.
			XMessageBox.ResetAllMessagesStates();
			Assert.Equal(DialogResult.Yes, XMessageBox.ShowDialog("Remember me", "c", null, 300, "gui.test", false,
				MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1));
		}

		[Fact]
		public void MessageBoxButtonsGrowToShowTheirTextInTheChosenFontSize()
		{
			// 0 and 1 make the final assertion fail if the callback never measured the button.
			int height = 0, needed = 1;
			// The larger size is set before the box is built, and finally restores 8.25 even if
			// showing the box throws.
			ConfigManager.DefaultProgramFontSize = 10f;
			try
			{
				OnDialog<XMessageBox>(box =>
				{
					Button yes = Find<Button>(box, "buttonYes");
					height = yes.Height;
					// the text with the button's borders and focus frame above and below it
					needed = TextRenderer.MeasureText(yes.Text, yes.Font).Height + 8;
					yes.PerformClick();
				});
				XMessageBox.ShowDialog("Delete the user?", MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question);
			}
			finally
			{
				ConfigManager.DefaultProgramFontSize = 8.25f;
			}
			Assert.True(height >= needed, height + " < " + needed);
		}

		[Fact]
		public void ErrorMessageBoxDetailsButtonShowsTheException()
		{
			string details = null;
			// The inner OnDialog is armed inside the box's callback, before the details button is
			// clicked, so its timer is already running when the details form opens; that form is
			// closed before OK closes the box.
			OnDialog<XMessageBox>(box =>
			{
				OnDialog<ErrorDetailsForm>(form =>
				{
					details = Find<TextBox>(form, null).Text;
					form.Close();
				});
				// The details button is found by its caption among the flow panel's controls, not
				// by a name.
				foreach (Control button in Find<FlowLayoutPanel>(box, "flowLayoutPanel1").Controls)
				{
					if (button.Text == "Error details")
					{
						((Button)button).PerformClick();
					}
				}
				Find<Button>(box, "buttonOK").PerformClick();
			});
			ErrorMessageBox.Show("Saving failed", new InvalidOperationException("disk is full"), false, true);
			Assert.Contains("InvalidOperationException", details);
			Assert.Contains("disk is full", details);
		}

		[Fact]
		public void StatusMessageFromWorkerThreadIsShownAndClickShowsDetails()
		{
			using (Form form = new Form())
			{
				StatusStrip strip = new StatusStrip();
				ToolStripStatusLabel label = new ToolStripStatusLabel();
				strip.Items.Add(label);
				form.Controls.Add(strip);
				StatusStripSupport support = new StatusStripSupport();
				support.StatusLabel = label;
				form.Show();

				Thread worker = new Thread(() => support.AddMessage(new StatusStripMessage("Update available",
					"Version 2 can be installed", StatusState.Warning, null, null)));
				worker.Start();
				// Pumping messages while the worker is alive lets any update that AddMessage hands
				// to the UI thread run before the label is checked.
				while (worker.IsAlive)
				{
					Application.DoEvents();
				}
				Assert.Equal("Update available", label.Text);

				string shown = null;
				OnDialog<XMessageBox>(box =>
				{
					shown = Find<Label>(box, "lblText").Text;
					Find<Button>(box, "buttonOK").PerformClick();
				});
				// Clicking the label opens a box with the message's details text; the callback
				// reads it and presses OK so that PerformClick returns.
				label.PerformClick();
				Assert.Equal("Version 2 can be installed", shown);
				// the message is gone once its details were seen
				Assert.Equal("OK", label.Text);
			}
		}

		[Fact]
		public void PersistWindowStateRestoresBoundsSavedOnClose()
		{
			// Both runs share this configuration node, which carries the bounds from the first
			// form to the second.
			INode node = ConfiguratorFactory.SharedConfigurator.GetNodeByName("GuiTestsWindowState");
			Rectangle bounds = new Rectangle(40, 50, 420, 310);
			for (int run = 0; run < 2; run++)
			{
				using (Form form = new Form())
				{
					PersistWindowState persist = new PersistWindowState();
					persist.Parent = form;
					persist.StorageEntry = node;
					form.Show();
					// Pumping messages after Show lets the form finish showing before its bounds
					// are set or compared.
					Application.DoEvents();
					if (run == 0)
					{
						// In the first run, known bounds are set and Close must save them to the
						// node; in the second run, a new form must come up with them.
						form.Bounds = bounds;
					}
					else
					{
						Assert.Equal(bounds, form.Bounds);
					}
					form.Close();
				}
			}
		}

		[Fact]
		public void ManagerCascadesAndTilesTheFormsOfAGroupWithinTheClientArea()
		{
			using (Form workplace = new Form())
			{
				workplace.IsMdiContainer = true;
				workplace.ClientSize = new Size(800, 600);
				workplace.Show();
				// MDI children are positioned in the MdiClient's coordinates, so the assertions
				// compare against that client's rectangle and not the workplace's.
				IManager manager = ManagerSupport.GetDefaultManagerFactory().GetManager();
				manager.SetWorkplace(workplace);
				Form[] forms = new Form[3];
				for (int i = 0; i < forms.Length; i++)
				{
					forms[i] = manager.CreateForm();
					forms[i].Show();
					// Every form starts with the same 200 by 150 bounds, so only Cascade and Tile
					// decide where the forms end up.
					forms[i].Bounds = new Rectangle(0, 0, 200, 150);
				}
				Application.DoEvents();
				Rectangle client = Find<MdiClient>(workplace, null).ClientRectangle;

				manager.Cascade();
				// step is the offset from the first form to the second, and the third must sit one
				// more step on; for example, with forms at (0,0) and (24,24), the third must be at
				// (48,48).
				Size step = new Size(forms[1].Left - forms[0].Left, forms[1].Top - forms[0].Top);
				Assert.Equal(client.Location, forms[0].Location);
				Assert.True(step.Width > 0 && step.Height > 0);
				Assert.Equal(forms[1].Location + step, forms[2].Location);
				foreach (Form form in forms)
				{
					Assert.True(client.Contains(form.Bounds));
				}

				// Tile must keep every form inside the client area, with no two forms' bounds
				// overlapping.
				manager.Tile();
				for (int i = 0; i < forms.Length; i++)
				{
					Assert.True(client.Contains(forms[i].Bounds));
					for (int j = i + 1; j < forms.Length; j++)
					{
						Assert.False(forms[i].Bounds.IntersectsWith(forms[j].Bounds));
					}
				}
			}
		}

		[Fact]
		public void DummyAccountManagerLogsInUnrestrictedAndActionsAreFoundNextToTheProgram()
		{
			IAccountManager accounts = new DummyAccountManager();
			// An empty name and password log in, and the controller then allows the test's own
			// action type.
			Assert.True(accounts.Login(String.Empty, String.Empty));
			Assert.IsType<AccessControllerUnrestricted>(accounts.AccessController);
			Assert.True(accounts.AccessController.CheckAccess(typeof(GuiTestAction)));
			Assert.Same(accounts.AccessController.GetCurrentUser(), accounts.CurrentUser);

			// the scan looks next to the program, so a small program is put next to tests.dll and run
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			// The probe references System.dll and the assembly that holds AccessController from
			// the same folder, and is built as the executable gui-actions-probe.exe.
			CompilerParameters parameters = new CompilerParameters(new string[] { "System.dll",
				Path.Combine(bin, Path.GetFileName(typeof(AccessController).Assembly.Location)) }, Path.Combine(bin, "gui-actions-probe.exe"));
			parameters.GenerateExecutable = true;
			// The probe's source prints the id of each action that GetAvailableActions returns,
			// one per line.
			CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, "class P { static void Main() {"
				+ " foreach (var a in TorreNia.LanveMex.security.AccessController.GetAvailableActions()) System.Console.WriteLine(a.id); } }");
			Assert.Empty(compiled.Errors);
			// The probe is started through mono with both streams redirected; stderr is appended
			// to the checked text, so an error from the probe appears in a failing assertion's
			// message.
			ProcessStartInfo start = new ProcessStartInfo("mono", parameters.OutputAssembly);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process probe = Process.Start(start))
			{
				string found = probe.StandardOutput.ReadToEnd() + probe.StandardError.ReadToEnd();
				probe.WaitForExit();
				// The probe is deleted once it has exited and before the assertion, so a failing
				// run still removes it.
				File.Delete(parameters.OutputAssembly);
				Assert.Contains("gui-test-action", found);
			}
		}
	}
}
