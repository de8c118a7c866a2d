/*
 * Builds a method's report with the reporting library and shows, prints or exports it. Generate
 * stores the input data and settings and creates an empty template wrapped in a ReportWrapper.
 * Preview calls the subclass's PrepareMethodSpecificReport while the generator is not yet
 * prepared, and Prepare renders the template into m_ReportGenerator.Document, which Preview, Print
 * and Save then use. Generate and Prepare run on a pool thread while the calling thread keeps
 * pumping window messages until they finish. Subclasses must override GetReportDocumentName, since
 * the base version throws and both template creation and rendering call it.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

using PerpetuumSoft.Framework.Serialization;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.View;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Rtf;
using PerpetuumSoft.Reporting.Rendering;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.presentation.script.report;
using TorreNia.LanveMex.methods.core.presentation.script;
using PerpetuumSoft.Reporting.DOM.Serialization;
using PerpetuumSoft.Reporting.Export.Html;
using System.Drawing.Imaging;
using TorreNia.LanveMex.methods.core.settings.custom;


namespace TorreNia.LanveMex.methods.core.presentation.report
{
	public abstract class BasicReport : 
		IMethodReportBuilder, 
		TorreNia.LanveMex.methods.core.settings.ICustomizable,
        IDisposable

	{
		/// <summary>
		/// Set by RegisterCustomControlTypes so the custom control type is registered only once per
		/// process, whatever the number of reports created.
		/// </summary>
		private static bool bCustomControlTypeRegistered		= false;
		private static log4net.ILog log	= log4net.LogManager.GetLogger(typeof(BasicReport));

		protected TorreNia.LanveMex.methods.core.settings.BasicReportSettings m_BasicSettings;
		protected IGlobalReportOptions	m_GlobalOptions = null;

		// из логотипа
		protected Image m_Logo;

		protected string m_MethodId = null;

		/// <summary>
		/// Replaced by each GenerateInternal call; Preview hands it the rendered document through
		/// AfterPrepare.
		/// </summary>
		protected ReportWrapper m_ReportWrapper;
		protected ReportGenerator m_ReportGenerator;
		/// <summary>
		/// Input data from the last Generate call, kept for subclasses to fill the report.
		/// </summary>
		protected IOutputData m_inputData;

		public abstract void PrepareMethodSpecificReport();

		/// <summary>
		/// Registration runs after the reporting library is prepared with the configured culture;
		/// settings start from the method's defaults until Generate or Set replaces them.
		/// </summary>
		public BasicReport(string methodId)
		{
			InitializeReportingLibrary();
			m_BasicSettings = new TorreNia.LanveMex.methods.core.settings.BasicReportSettings(methodId);
			m_ReportGenerator = new ReportGenerator();
            m_MethodId = methodId;

			// Регистрация типов пользовательских контролов отчета
			RegisterCustomControlTypes();
		}

		private void InitializeReportingLibrary()
		{
			PerpetuumSoftHelper.PrepareReportGenerator(ConfigManager.Culture);
		}

		public virtual void SetGlobalOptions(IGlobalReportOptions gopt)
		{
			// The options are cloned, so later changes to gopt do not reach this report.
			m_GlobalOptions = gopt.Clone() as IGlobalReportOptions;

			string logofile = m_GlobalOptions.LogoFileName;
			// An empty logo name falls back to the default local logo; a name whose file does not
			// exist leaves the current logo unchanged.
			if( logofile == null || logofile.Length == 0 )
				logofile = m_BasicSettings.GetDefaultLocalLogoFileName();
			if (logofile != null && logofile.Length > 0 && File.Exists(logofile))
			{
				// The previous image is disposed before the new one is loaded, so repeated calls
				// do not leave old images open.
				if( m_Logo != null )
					m_Logo.Dispose();
				m_Logo = Image.FromFile(logofile);
			}
		}

		/// <summary>
		/// Unit applied to every new template; SetMetricUnit changes it.
		/// </summary>
		private Unit m_DocumentMetricsUnit = PerpetuumSoft.Framework.Drawing.Unit.Centimeter;

		/// <summary>
		/// Устанавливает метрику документа
		/// </summary>
		public void SetMetricUnit(Unit unit)
		{
			m_DocumentMetricsUnit = unit;

			// Если отчет уже вывелся на экран, то установить метрику
			if (m_ReportGenerator.Template != null)
				m_ReportGenerator.Template.MetricUnit = m_DocumentMetricsUnit;
		}

		/// <summary>
		/// Called by GenerateInternal for each new template; the name comes from
		/// GetReportDocumentName, so the base version throws unless a subclass overrides it.
		/// </summary>
		protected virtual Document NewDocument()
		{
			Document template = new Document();
			template.Name					= GetReportDocumentName();

			// ..set page metrics
			template.MetricUnit				= m_DocumentMetricsUnit;

			//	Обработка ресурса "Стилеы отчета"
			string fsStyleSheetFileName = m_BasicSettings.m_ReportStyleSheetFileName;
			if( fsStyleSheetFileName != null && fsStyleSheetFileName.Length > 0 )
			{
				// The style sheet is optional: an empty file name skips it, and a file that does
				// not deserialize to a StyleSheet leaves the template's style sheet null.
				XmlTextReader reader = new XmlTextReader(new StreamReader(fsStyleSheetFileName));
				try
				{
					// With no resolver, external resources referenced from the style sheet XML are
					// not fetched.
					reader.XmlResolver = null;
					template.StyleSheet	= ( new XSerializationManager()).Deserialize(reader) as StyleSheet;
				}
				finally
				{
					// Closed in finally so the file is released even when deserialization throws.
					reader.Close();
				}
			}

			return template;
		}

		#region IMethodReportBuilder Members

			/// <summary>
		/// Создаёт внутренние данные отчёта перед использованием Preview, Print или Save
		/// Удобно заранее создавать данные отдельно, так как это довольно долгая операция
		/// </summary>
		public virtual IReport Generate(IOutputData processing_results, ISettingsPack settings)
		{
			m_inputData = processing_results;
			// The pack's report entry replaces the current settings only if it is a
			// BasicReportSettings; otherwise the earlier settings stay.
			if( settings[TorreNia.LanveMex.methods.core.settings.Category.Report] is BasicReportSettings )
				m_BasicSettings = (BasicReportSettings)settings[TorreNia.LanveMex.methods.core.settings.Category.Report];
			GenerateDelegate generate = new GenerateDelegate(GenerateInternal);
			// Runs GenerateInternal on a thread-pool thread while the waiter keeps processing
			// window messages, so the UI stays responsive; EndInvoke returns the wrapper or
			// rethrows an exception thrown there.
			IAsyncResult result = generate.BeginInvoke(null, null);
			Waiter.WaitAsyncCompletionAndDoEvents(result);//wait until end
			return generate.EndInvoke( result);
		}

		/// <summary>
		/// Runs on the background thread started by Generate, which is why it sets the user culture
		/// for its own thread before anything culture-dependent happens.
		/// </summary>
		public virtual IReport GenerateInternal()
		{
			// set user selected culture
			ConfigManager.SetUserSelectedCultureForCurrentThread();

			log.Debug(strings.GeneratingReport);

			// Each call assigns a new empty template from NewDocument, replacing any earlier one.
			m_ReportGenerator.Template = NewDocument();
			// wrap the thing in a user-friendly script wrapper
			m_ReportWrapper = new ReportWrapper(m_ReportGenerator.Template);

			return m_ReportWrapper;
		}

		private Form Preview(IReportRenderingSite renderingSite, bool bModal)
		{
            // The subclass fills the report data only before the first rendering; once the
            // generator is prepared, Preview just shows the existing document.
            if (m_ReportGenerator.IsPrepared == false)
            {
                if (renderingSite != null)
                {
                    renderingSite.ShowProgress(strings.LoadingDataIntoReport);
                }
                PrepareMethodSpecificReport();
            }

			log.Debug(strings.PreviewReport);

			// Renders in the background; Prepare returns at once if the report was already
			// rendered.
			PrepareInBackground(renderingSite);
			m_ReportWrapper.AfterPrepare(m_ReportGenerator.Document);
			PreviewForm pf = null;
			try
			{
				pf = new PreviewForm(m_ReportGenerator);
				pf.WindowState = FormWindowState.Maximized;
				pf.ShowInTaskbar = false;
				pf.ShowMenu = true;
				
				// Designer, find, refresh, save and open commands are hidden from the viewer.
				ReportViewer viewer			= pf.ReportViewer;
				viewer.ShowDesigner			= false;
				viewer.ShowFind				= false;
				viewer.ShowRefresh			= false;
				viewer.ShowSave				= false;
				viewer.ShowOpen				= false;

				// The site is told rendering is done just before the form appears.
				if (renderingSite != null)
					renderingSite.RenderingComplete();
				if (bModal == true)
					pf.ShowDialog(App.MainForm);
				else
					pf.Show(App.MainForm);
			}
			finally
			{
				// A modal form has already closed here and is disposed, so the modal path returns
				// null; a non-modal form is returned open and the caller owns it.
				if(bModal == true)
				{
					if (pf != null)
					{
						pf.Dispose();
						pf = null;
					}
				}
			}
			
			return pf;
		}

		public virtual Form PreviewNonModal(IReportRenderingSite renderingSite)
		{
			return Preview(renderingSite, false);
		}

        public virtual void Preview(IReportRenderingSite renderingSite)
        {
			Preview(renderingSite, true);
        }

		public virtual void Print(IReportRenderingSite renderSite, IPrinterInfo printer, bool bSilent)
		{
			log.Debug(strings.PrintingReport);

			// Three cases: no printer and not silent shows the print dialog; a given printer is
			// matched by name; no printer and silent prints to the default printer.
			PrinterSettings pSettings = new PrinterSettings();
			// With no printer given and bSilent false, the user picks one. Cancelling prints
			// nothing.
			if( printer == null && !bSilent )
			{
				PrintDialog dlg = new PrintDialog();
				dlg.PrinterSettings = pSettings;
				DialogResult result = dlg.ShowDialog();
				if( result == DialogResult.OK )
					pSettings = dlg.PrinterSettings;
				dlg.Dispose();
				if( result != DialogResult.OK )
					return;
			}
			else
			if( printer != null )
			{
				// The printer's system name must compare equal under CompareTo to an installed
				// printer; if none does, the default printer stays selected.
				string systemName = printer.SystemName;
				if( systemName != null && printer.SystemName.Length > 0 )
				{
					foreach(string printerName in PrinterSettings.InstalledPrinters )
						if( systemName.CompareTo(printerName) == 0 )
						{
							pSettings.PrinterName = printerName;
							break;
						}
				}
			}
			// Rendering happens only after the printer is chosen, so a cancelled dialog costs no
			// rendering.
			PrepareInBackground(renderSite);
			m_ReportGenerator.Print(pSettings);
        }


        /// <summary>Saves the report to the given file in the given format.</summary>
        public virtual void Save(IReportRenderingSite RenderSite, ReportFormat format, string fileName, bool showDialog)
        {
			log.Debug(strings.SavingReport);

			if (fileName == null)
				throw new ArgumentNullException("fileName");

			ExportFilter exportFilter = null;
			switch (format)
			{
				// Default and Doc both export RTF.
				case ReportFormat.Default:
				case ReportFormat.Doc:
					exportFilter = new RtfExportFilter { Accuracy = 10.0f };
					break;
				case ReportFormat.Html:
					exportFilter = new HtmlExportFilter { ExportMode = PerpetuumSoft.Reporting.Export.Html.ExportMode.OnePage };
					break;
				case ReportFormat.Pdf:
					exportFilter = new PdfExportFilter { EmbedFonts = true };
					break;
				default:
					// Any other format throws NotImplementedException.
					throw new NotImplementedException();
			}
			
			if (exportFilter != null)
			{
				Document doc = m_ReportGenerator.Document;
				// имеет смысл вызывать, чтобы пользователь сразу и НАПРЯМУЮ видел тот (или расширенный) отчет в выбранном формате, который будет создан
				// редко, когда пользователь выбирает формат, не видя предварительно отчета, без предварительного просмотра
				// потом отчет сохранится уже готовый, значит можно не делать отчет еще раз, а только перенести уже подготовленный в файл с указанным именем (довольно длительная операция)
				if (doc == null)
				{
					PrepareInBackground(RenderSite);
					doc = m_ReportGenerator.Document;
				}
				// If there is still no document, because no template was generated, nothing is
				// written and no error is raised.
				if (doc != null)
					exportFilter.Export(doc, fileName, showDialog);
				// The filter is disposed after the export.
				exportFilter.Dispose();
				exportFilter = null;
			}
        }

		#endregion

        //********************
        // Resource Managment
        //********************
        public void Dispose()
        {
            // Each member is set to null after disposal, so a second Dispose skips the wrapper and
            // generator.
            if (m_ReportWrapper != null)
            {
                m_ReportWrapper.Dispose();
                m_ReportWrapper = null;
            }

			if (m_ReportGenerator != null)
            {
                m_ReportGenerator.Dispose();
                m_ReportGenerator = null;
            }

			if(m_Logo != null)
				m_Logo.Dispose();
        }

        //***************
        // ICustomizable
        //***************
        public Category GetCategory()
        {
            return Category.Report;
        }

        public TorreNia.LanveMex.methods.core.settings.ISettings Get()
        {
            return (TorreNia.LanveMex.methods.core.settings.ISettings)m_BasicSettings;
        }

        public void Set(TorreNia.LanveMex.methods.core.settings.ISettings settings)
        {
            // A settings object of another type sets m_BasicSettings to null, unlike Generate,
            // which keeps the old settings in that case.
            m_BasicSettings = (settings as TorreNia.LanveMex.methods.core.settings.BasicReportSettings);
        }

        public void Set(ISettingsPack pack)
        {
            // Takes the pack's Report entry.
            Set(pack[GetCategory()]);
        }


        private static void RegisterCustomControlTypes()
        {
            // Double-checked: the unlocked test skips the lock once registered, and the second
            // test inside the lock stops two threads from both registering.
            if (bCustomControlTypeRegistered == false)
            {
                lock (typeof(BasicReport))
                {
                    if (bCustomControlTypeRegistered == false)
                    {
                        ReportControl.RegisterControlType(typeof(ReportControlComponentWrapper));
                        bCustomControlTypeRegistered = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first control in the collection whose runtime type is exactly type, so
        /// instances of subclasses do not match; null inputs give null.
        /// </summary>
        protected ReportControl FindControl(System.Type type, ReportControlCollection controls)
        {
            if (type == null || controls == null)
                return null;

            foreach (ReportControl pc in controls)
            {
                if (type == pc.GetType())
                {
                    return pc;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches pages in order and returns the first match; null if the document or its pages
        /// are null or no page holds such a control.
        /// </summary>
        protected ReportControl FindControlByType(Document document, System.Type type)
        {
            ReportControl control = null;
            if (document != null && document.Pages != null)
            {
                foreach (Page page in document.Pages)//Iterate pages
                {
                    control = FindControl(type, page.Controls);
                    if (control != null) return control;
                }
            }
            return control;
        }

        #region Background report preparation

        private delegate IReport GenerateDelegate();
        private delegate bool PrepareDelegate(IReportRenderingSite renderingSite);
        
        /// <summary>
        /// Same pattern as Generate: Prepare runs on a pool thread while messages are pumped, and
        /// its result or exception is passed back.
        /// </summary>
        protected bool PrepareInBackground(IReportRenderingSite renderingSite)
        {
			PrepareDelegate prepare = new PrepareDelegate(Prepare);
			IAsyncResult result = prepare.BeginInvoke(renderingSite, null, null);
			Waiter.WaitAsyncCompletionAndDoEvents(result);//wait until end
			return prepare.EndInvoke(result);
        }

		protected bool Prepare(IReportRenderingSite renderingSite)
        {
            // An already rendered report is not rendered again.
            if (m_ReportGenerator.IsPrepared)
                return true;
            // Without a template, that is before Generate, nothing is rendered and false is
            // returned.
            if (m_ReportGenerator.Template == null)
                return false;
            // The library renders through an adaptor that wraps renderingSite.
            IRenderSite rs=new ReportRenderSiteAdaptor(renderingSite);
            m_ReportGenerator.Document = m_ReportGenerator.RenderDocument(rs);

            m_ReportGenerator.Document.Name = GetReportDocumentName();
			return true;
        }
		
		/// <summary>
		/// Both NewDocument and Prepare call this, so a subclass must override it before any report
		/// can be generated or rendered.
		/// </summary>
		protected virtual string GetReportDocumentName()
		{
			throw new Exception("This method must be overriden for correct results.");
		}

        #endregion

    }
}
