/*
 * Drives the presentation and script layers through their real WinForms controls: a results tree
 * with docked views, a chart's mouse pan and zoom, a report page rendered into a preview bitmap,
 * and script discovery, compilation and the per-method script list. Private handlers and fields
 * are reached by reflection: Call walks base types to find a declared member, and View reads a
 * node's form field. Each UI fact shows a host form and pumps Application.DoEvents after changes,
 * so that layout and painting happen before it asserts.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Chart;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.View;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.controls.chart;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report;
using TorreNia.LanveMex.methods.core.presentation.script.standard;
using TorreNia.LanveMex.script;
using TorreNia.LanveMex.script.engine;
using Xunit;

namespace TorreNia.LanveMex.tests.present
{
	/// <summary>
	/// The attribute lists this class under this id for the method "test-method".
	/// </summary>
	[BuiltinScript(ScriptId = "test-builtin")]
	public class TestBuiltinScript : BuiltInScriptBase
	{
		/// <summary>
		/// Registers TestModule as the Presentation module, which PrepareExecutableScript returns
		/// in the enumerator fact.
		/// </summary>
		public TestBuiltinScript() { AddModule("Presentation", typeof(TestModule)); }
		public override string MethodId { get { return "test-method"; } }
		public override string Name { get { return "Test script"; } }
		public override string Comment { get { return "built in"; } }
		/// <summary>
		/// Being the default, it is what DefaultScript returns and what ScriptChoice selects first.
		/// </summary>
		public override bool IsDefault { get { return true; } }
	}

	public class TestModule : IScript
	{
		/// <summary>
		/// The body is empty; the facts check only the module's type.
		/// </summary>
		public void Run(ParamArray parameters) { }
	}

	/// <summary>
	/// Jobs of methods.core.presentation (presentation API) and script, with the C1 and PerpetuumSoft stand-ins.
	/// </summary>
	public class PresentationTests
	{
		private static Form View(IPresentationTreeNode node)
		{
			// m_View is private to PresentationTreeNode, so it is read by reflection; if the field
			// is renamed, GetField returns null and this line throws.
			return (Form)typeof(PresentationTreeNode).GetField("m_View", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
		}

		private static object Call(object target, string method, params object[] args)
		{
			Type t = target.GetType();
			MethodInfo mi = null;
			// DeclaredOnly searches one type at a time, so the loop climbs base types until one
			// declares the method; if no type matches, mi stays null and Invoke throws.
			for (; mi == null && t != null; t = t.BaseType)
				mi = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			return mi.Invoke(target, args);
		}

		[Fact]
		public void ResultsTreeOpensViewsShowsHidesArrangesAndCloses()
		{
			using (Form host = new Form())
			{
				host.Size = new Size(1000, 760);
				Panel doc = new Panel();
				doc.Dock = DockStyle.Fill;
				PresentationTreeCtrl tree = new PresentationTreeCtrl();
				tree.Dock = DockStyle.Left;
				host.Controls.Add(doc);
				host.Controls.Add(tree);
				// The forms manager places views inside doc, which the Parent check below relies
				// on.
				tree.PresentationFormsManager = new PresentationFormsManager(doc);
				// The tree raises NeedDeleteNode and this handler does the cleanup that the last
				// asserts check.
				tree.NeedDeleteNode += delegate(IPresentationTreeNode n) { tree.Clean(n); };
				host.Show();
				Application.DoEvents();

				IPresentationTreeNode root = tree.AddNode("Result");
				IPresentationTreeNode a = root.AddNode("Statistics");
				ITable table = a.AddTable("Table", 2, 2);
				table[0, 0] = "Parameter";
				IChart chart = a.AddChart("Chart", 300);
				chart.AddChart(new double[] { 0, 1, 2 }, new double[] { 1, 3, 2 }, Color.Red);
				chart.AddChart(new double[] { 0, 1, 2 }, new double[] { 2, 1, 3 }, Color.Blue);
				IPresentationTreeNode b = root.AddNode("State");
				b.AddPie("Pie", 200).AddSector(30, "LF", Color.Green);
				b.AddStateMatrix("", 300).SetMatrixParams(3, 3);
				tree.EndAdd(root);
				Application.DoEvents();

				Assert.Equal(2, root.SubNodes.Length);
				Assert.Same(root, b.Root);
				Form va = View(a), vb = View(b);
				// The table and the chart were both added to a, so its view holds two controls.
				Assert.Equal(2, ((PresentationViewForm)va).PresentationControlsCount);
				Assert.Same(doc, va.Parent);

				a.ViewVisible = true;
				b.ViewVisible = true;
				Application.DoEvents();
				Assert.True(va.Visible && vb.Visible);

				tree.ArrangeCascade();
				Application.DoEvents();
				int dx = vb.Left - va.Left;
				// Cascade offsets the second view by the same amount right and down, so the
				// horizontal and vertical steps match.
				Assert.True(dx > 0 && dx == vb.Top - va.Top, va.Bounds + " " + vb.Bounds);
				tree.ArrangeTile();
				Application.DoEvents();
				// Tiling puts the two views next to each other without overlap.
				Assert.False(va.Bounds.IntersectsWith(vb.Bounds), va.Bounds + " " + vb.Bounds);
				// Dragging a view's left edge 10 px to the right moves that edge by 10 px.
				Rectangle before = va.Bounds;
				// The press is at x = 1, on the left edge; moving to x = 11 drags that edge 10 px,
				// since positions are relative to the view.
				Call(va, "MouseDownHandler", va, new MouseEventArgs(MouseButtons.Left, 1, 1, 60, 0));
				Call(va, "MouseMoveHandler", va, new MouseEventArgs(MouseButtons.Left, 0, 11, 60, 0));
				Call(va, "MouseUpHandler", va, new MouseEventArgs(MouseButtons.Left, 1, 11, 60, 0));
				Assert.Equal(Rectangle.FromLTRB(before.Left + 10, before.Top, before.Right, before.Bottom), va.Bounds);

				a.ViewVisible = false;
				Application.DoEvents();
				Assert.False(va.Visible);

				// b is the selected node (ticking selects it); Close goes to the shell, which cleans it up.
				tree.DeleteCurrentNode();
				Assert.Single(root.SubNodes);
				// Closing the view on delete disposes its form.
				Assert.True(vb.IsDisposed);
			}
		}

		[Fact]
		public void ChartLeftDragPansAndRightDragZooms()
		{
			using (Form host = new Form())
			{
				ChartCtrl chart = new ChartCtrl("Chart", 0, 0, 400, 300);
				chart.AddChart(new double[] { 0, 5, 10 }, new double[] { 0, 5, 10 }, Color.Red);
				// With 0..10 on both axes the expected shift is simply 10 × drag / plot width.
				chart.Axes.Xmin = 0; chart.Axes.Xmax = 10;
				chart.Axes.Ymin = 0; chart.Axes.Ymax = 10;
				host.ClientSize = new Size(400, 300);
				host.Controls.Add(chart);
				host.Show();
				chart.Refresh();
				Application.DoEvents();
				Axis x = chart.ChartArea.AxisX, y = chart.ChartArea.AxisY;
				Size plot = chart.ChartArea.PlotArea.Size;
				Point p = new Point(chart.ChartArea.PlotArea.Location.X + plot.Width / 2, chart.ChartArea.PlotArea.Location.Y + plot.Height / 2);
				// A drag to the right of a tenth of the plot width.
				Point q = new Point(p.X + plot.Width / 10, p.Y);
				// Drag distance in data units: with a span of 10, a drag of plot.Width / 10 pixels
				// comes to about 1.0, up to pixel rounding.
				double shift = 10.0 * (q.X - p.X) / plot.Width;

				Drag(chart, MouseButtons.Left, p, q);
				// Dragging right moves the view left, so both X limits drop by shift while Y stays
				// put.
				Assert.Equal(-shift, x.Min, 6);
				Assert.Equal(10 - shift, x.Max, 6);
				Assert.Equal(10, y.Max, 6);

				Drag(chart, MouseButtons.Right, p, q);
				// A right drag of the same length shrinks the span by shift / 1.5 about its
				// centre; with shift 1 the span goes from 10 to about 9.33 and stays centred on 4.
				Assert.Equal(10 - shift / 1.5, x.Max - x.Min, 6);
				Assert.Equal(5 - shift, (x.Max + x.Min) / 2, 6);

				// a right drag of two plot widths zooms in to the smallest span, not past it
				Drag(chart, MouseButtons.Right, p, new Point(p.X + 2 * plot.Width, p.Y));
				Assert.True(x.Max > x.Min, x.Min + " " + x.Max);
			}
		}

		private static void Drag(Control c, MouseButtons button, Point from, Point to)
		{
			// The OnMouse methods are protected, so Call invokes them by reflection, in the down,
			// move, up order of a real drag.
			Call(c, "OnMouseDown", new MouseEventArgs(button, 1, from.X, from.Y, 0));
			Call(c, "OnMouseMove", new MouseEventArgs(button, 0, to.X, to.Y, 0));
			Call(c, "OnMouseUp", new MouseEventArgs(button, 1, to.X, to.Y, 0));
		}

		[Fact]
		public void ReportPageRendersElementsAtTheirPlacesInThePreview()
		{
			Document template = new Document();
			template.Name = "Report";
			// Centimetres, so the element positions below match the rectangles passed to Ink.
			template.MetricUnit = Unit.Centimeter;
			ReportWrapper report = new ReportWrapper(template);
			IReportPage page = report.GetPage(0);
			page.AddTextBox(2, 2, 8, 2).Text = "Result of the test";
			ITable table = page.AddTable(2, 6, 8, 4);
			table.RowCount = 3; table.ColCount = 2; table[0, 0] = "Parameter";
			page.AddChart(11, 6, 8, 6).AddChart(new double[] { 0, 1, 2 }, new double[] { 1, 3, 2 }, Color.Red);

			ReportGenerator generator = new ReportGenerator();
			generator.Template = template;
			// Rendered with no data source; the rendered document is then handed to the wrapper's
			// AfterPrepare before the preview shows it.
			generator.Document = generator.RenderDocument(null);
			report.AfterPrepare(generator.Document);

			using (PreviewForm preview = new PreviewForm(generator))
			{
				preview.Show();
				Application.DoEvents();
				Bitmap image = (Bitmap)FindPicture(preview).Image;
				// Pixels per centimetre at 96 dpi, about 37.8.
				double cm = 96 / 2.54;
				Assert.True(Ink(image, 2, 2, 8, 2, cm) > 0.01, "text box");
				Assert.True(Ink(image, 2, 6, 8, 4, cm) > 0.01, "table");
				Assert.True(Ink(image, 11, 6, 8, 6, cm) > 0.01, "chart");
				// An area below all the elements must stay blank.
				Assert.Equal(0, Ink(image, 2, 14, 8, 8, cm));
			}
		}

		/// <summary>
		/// Depth-first search of the control tree; returns the first PictureBox it finds, or null.
		/// </summary>
		private static PictureBox FindPicture(Control c)
		{
			if (c is PictureBox) return (PictureBox)c;
			foreach (Control child in c.Controls)
			{
				PictureBox found = FindPicture(child);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Share of non-white pixels in the given rectangle (centimetres).</summary>
		private static double Ink(Bitmap b, double x, double y, double w, double h, double cm)
		{
			// Stays 3 px inside each edge to skip borders and samples every second pixel both
			// ways; brightness under 0.9 counts as ink. With x = 2 and w = 8 at 37.8 px per cm,
			// the columns run from 78 up to 374. A rectangle under about 6 px wide or high leaves
			// n at 0 and the result is NaN.
			int n = 0, ink = 0;
			for (int i = (int)(x * cm) + 3; i < (int)((x + w) * cm) - 3; i += 2)
				for (int j = (int)(y * cm) + 3; j < (int)((y + h) * cm) - 3; j += 2, n++)
					if (b.GetPixel(i, j).GetBrightness() < 0.9f) ink++;
			return (double)ink / n;
		}

		[Fact]
		public void BuiltinScriptEnumeratorFindsMarkedScriptOfItsMethod()
		{
			string folder = Path.GetDirectoryName(typeof(TestBuiltinScript).Assembly.Location);
			// Scans the test assembly's folder for marked scripts of "test-method".
			BuiltinScriptEnumerator scripts = new BuiltinScriptEnumerator("test-method", folder);
			IScriptHandler handler = scripts.GetScriptById("test-builtin");
			Assert.NotNull(handler);
			Assert.True(handler.IsBuiltIn && handler.IsDefault);
			Assert.Same(handler, scripts.DefaultScript);
			// The module name selects the TestModule that the script registered.
			Assert.IsType<TestModule>(handler.PrepareExecutableScript("", "Presentation", new ParamArray()));
			// Another method id finds no script, so the enumerator filters on the attribute's
			// method.
			Assert.Empty(new BuiltinScriptEnumerator("other-method", folder).AllScripts);
		}

		private static ParamArray ReportParams(IReport report)
		{
			// A root array holding one global, gReport typed as IReport, which the script code
			// uses by that name.
			ParamArray p = new ParamArray(ParamKind.None, "", "", null, null);
			p.Add(new ParamArray(ParamKind.Global, Names.Objects.gReport, "", typeof(IReport), report));
			return p;
		}

		private static XmlDocument ScriptWithReportCode(string body)
		{
			// Starts from the default empty script and replaces only the Report module's text,
			// with a Main that runs body.
			XmlDocument doc = Names.DefaultScript.CreateEmptyScript(Guid.NewGuid().ToString());
			foreach (XmlNode m in doc.GetElementsByTagName("Module"))
				if (m.Attributes["Name"].Value == Names.Modules.Report)
					m.InnerText = "Module Report\nPublic Sub Main()\n" + body + "\nEnd Sub\nEnd Module\n";
			return doc;
		}

		[Fact]
		public void ScriptPackageCompilesAndRunsOverThePresentationApi()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bms");
			// The script adds a text box on page 0 and copies its text into gReport.Name, which
			// must reach the Document.
			ScriptWithReportCode("Dim t As ITextBox = gReport.GetPage(0).AddTextBox(1, 1, 5, 1)\nt.Text = \"from VB\"\ngReport.Name = t.Text").Save(file);
			Document doc = new Document();
			ReportWrapper report = new ReportWrapper(doc);

			IScript script = new ScriptInfo("s", file).PrepareExecutableScript(Names.Modules.ReportPackGUID, Names.Modules.Report, ReportParams(report));
			Assert.NotNull(script);
			script.Run(ReportParams(report));
			Assert.Equal("from VB", doc.Name);
			Assert.Equal(1, report.PageCount);

			Compiler bad = new Compiler(ScriptWithReportCode("Dim x As = 1"), Names.Modules.ReportPackGUID, ReportParams(report),
				Names.Namespaces.ScriptNameSpace, Path.GetTempPath());
			Assert.False(bad.Compile());
			ScriptError error = Array.Find(bad.Errors, e => e.Severity == ScriptError.ErrorSeverity.Error);
			Assert.Equal("Report", error.SourceItemName);
			Assert.Equal(3, error.Line);
		}

		[Fact]
		public void ScriptChoiceListsAddsDeletesAndSavesScripts()
		{
			string method = "method-" + Guid.NewGuid().ToString("N");
			// The list sits in the method settings folder under scripts and is named after the
			// method id; a fresh id for each run keeps runs apart.
			string list = Path.Combine(Path.Combine(TorreNia.LanveMex.common.config.ConfigManager.GetMethodSettingsFolder(), "scripts"), method + ".xml");
			Directory.CreateDirectory(Path.GetDirectoryName(list));
			ScriptInfoList saved = new ScriptInfoList();
			saved.Scripts.Add(new ScriptInfo("user-1", "/tmp/user1.bms"));
			ScriptInfoList.SaveScriptList(saved, list);

			using (ScriptChoice choice = new ScriptChoice())
			{
				choice.Init(method, delegate(ParamArray p) { },
					new BuiltinScriptEnumerator("test-method", Path.GetDirectoryName(typeof(TestModule).Assembly.Location)));
				ComboBox combo = (ComboBox)choice.Controls.Find("comboBox1", true)[0];
				// One built-in script and the one saved user script.
				Assert.Equal(2, combo.Items.Count);
				Assert.Equal("test-builtin", choice.SelectedScriptId);

				ScriptInfo added = new ScriptInfo("user-2", "/tmp/user2.bms");
				// AddScript, SaveScriptList and RemoveScript are not public, so Call reaches them
				// by reflection.
				Call(choice, "AddScript", added);
				Call(choice, "SaveScriptList");
				Assert.Equal(2, ScriptInfoList.LoadScriptList(list).Scripts.Count);

				Call(choice, "RemoveScript", added);
				// No explicit save follows RemoveScript, yet the reloaded file has lost the
				// script, so removing it writes the list.
				ArrayList left = ScriptInfoList.LoadScriptList(list).Scripts;
				Assert.Equal("user-1", ((ScriptInfo)Assert.Single(left)).id);
				Assert.Equal(2, combo.Items.Count);
			}
		}

		[Fact]
		public void ScriptCommentComesFromAttributeOrResource()
		{
			MethodInfo addTable = typeof(IPresentationTreeNode).GetMethod("AddTable", new Type[] { typeof(string) });
			Assert.Equal("Adds a table with no rows.", ScriptCommentHelper.GetComment(typeof(IPresentationTreeNode), addTable));
			PropertyInfo grid = typeof(IChart).GetProperty("MajorGrid");
			Assert.Equal("Показывает/скрывает \"крупную\" сетку.", ScriptCommentHelper.GetComment(typeof(IChart), grid));
		}
	}
}
