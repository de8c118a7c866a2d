namespace TorreNia.LanveMex.methods.core
{
    using System;
    using System.Windows.Forms;
    using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
    using TorreNia.LanveMex.methods.core.settings;
    using TorreNia.LanveMex.methods.core.test.artefacts;
    using TorreNia.LanveMex.methods.core.variable;

    //---------------------------------------------------------------------------
    public enum ReportFormat { Default, Pdf, Doc, Html }


    
    //---------------------------------------------------------------------------
    public interface IMethodReportBuilder : ICustomizable, IDisposable
    {
        /// <summary>
        /// Sets options shared by the reports of all methods, such as company name and logo file.
        /// </summary>
        void SetGlobalOptions(IGlobalReportOptions grs);
        /// <summary>
        /// Builds the report from processing results; Preview, Print and Save then render it
        /// through a rendering site.
        /// </summary>
        IReport Generate(IOutputData processing_results, ISettingsPack settings);
        
        /// <summary>
        /// Shows the preview and returns its form instead of waiting for it to close.
        /// </summary>
        Form PreviewNonModal(IReportRenderingSite RenderSite);
        void Preview(IReportRenderingSite RenderSite);
        void Print(IReportRenderingSite RenderSite, IPrinterInfo printer, bool bSilent);
        void Save(IReportRenderingSite RenderSite, ReportFormat format, string fileName, bool showDialog);
    }






    
   //---------------------------------------------------------------------------
   /// <summary>
   /// интерфейс с методами которые вызывает движок поекта рендеринга протокола
   /// </summary>
   /// <remarks>
   /// Для реализации интерфейса нужно отнаследоваться от System.Windows.Forms.Control.
   /// проект будет генерировать данные соответств. интерфейсных (строковых реквизитов) и вызывать 
   /// необходимые наследнику методы
   /// </remarks>
   public interface IReportRenderingSite
   {
      /// <summary>
      /// Called by the rendering engine; the implementing site shows progress and errors in its own
      /// GUI.
      /// </summary>
      void ProgressStart();
      void ProgressEnd();
      void ShowError(Exception e);
      void HandleException(Exception e);
      void ShowProgress(string message);
      /// <summary>
      /// Raised by the site to ask the renderer to stop.
      /// </summary>
      event EventHandler CancelRender;

      /// <remarks>
      /// This notification shall be called when report is ready to view. Site may use it
      /// to re-enable parameter editing in its GUI. It is also assumed that script may accumulate some
	   /// variable data during render inside ParamArray structs. Since they are not supposed to be
	   /// saved to database they will be deleted when RenderedDocument object is destructed. 
	   /// In case script does invoke ParamArrayExporter code in results processing that saves client-specific 
	   /// script-provided stuff like microratings, images and stuff into database, it should be ok to not pass 
	   /// any variable data to this call, but anyhow.
      /// </remarks>
      void RenderingComplete();
   }

}
