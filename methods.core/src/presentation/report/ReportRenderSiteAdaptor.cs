using TorreNia.LanveMex.methods.core.presentation.form;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;
using System;

namespace TorreNia.LanveMex.methods.core.presentation.report
{
    /// <summary>
    /// Адаптор, который реализует IRenderSite, позволяет из IRenderSite
    /// транслировать события в IReportRenderingSite
    /// </summary>
    class ReportRenderSiteAdaptor : IRenderSite
    {
        /// <summary>
        /// May be null. Every forwarding method below then does nothing, so rendering goes on
        /// without progress or error display.
        /// </summary>
        IReportRenderingSite m_bioRenderSite = null;

        /// <summary>
        /// Конструктор, принимает в аргументе сайт рендеринга
        /// </summary>
        /// <param name="BioRenderSite">Сайт рендеринга</param>
        public ReportRenderSiteAdaptor(IReportRenderingSite BioRenderSite)
        {
            m_bioRenderSite = BioRenderSite;
        }

        #region IRenderSite Members

        /// <summary>
        /// CancelRender: событие вызывается при отмене рендеринга пользователем
        /// </summary>
        public event EventHandler CancelRender
        {
            add { if (m_bioRenderSite != null) m_bioRenderSite.CancelRender += value; }
            remove { if (m_bioRenderSite != null) m_bioRenderSite.CancelRender -= value; }
        }

        /// <summary>
        /// DocumentCompleted
        /// </summary>
        /// <param name="document">Объект документ</param>
        public void DocumentCompleted(PerpetuumSoft.Reporting.DOM.Document document)
        {
        }

        /// <summary>
        /// HandleException
        /// Обрабатывает исключение
        /// </summary>
        public void HandleException(Exception e)
        {
            // Renderer exceptions are passed to the site. With no site they stop here.
            if (m_bioRenderSite != null)
                m_bioRenderSite.HandleException(e);
        }

        /// <summary>
        /// ProgressEnd
        /// Прячет информацию о ходе обработки/рендеринга
        /// </summary>
        public void ProgressEnd()
        {
            if (m_bioRenderSite != null)
                m_bioRenderSite.ProgressEnd();
        }

        /// <summary>
        /// ProgressStart
        /// Отображает информацию о ходе обработки/рендеринга
        /// </summary>
        public void ProgressStart()
        {
            if (m_bioRenderSite != null)
                m_bioRenderSite.ProgressStart();
        }

        /// <summary>
        /// ShowError
        /// Показывает диалоговое окно с сообщением об ошибке
        /// </summary>
        public void ShowError(Exception e)
        {

            if (m_bioRenderSite != null)
                m_bioRenderSite.ShowError(e);
        }

        /// <summary>
        /// ShowProgress
        /// Выводит состояние процесса обработки/рендеринга отчета
        /// </summary>
        public void ShowProgress(string state, string subState)
        {
            // The target takes a single string, so state and sub-state are joined by a space:
            // "Rendering" and "page 2" become "Rendering page 2". A null part formats as empty
            // text.
            if (m_bioRenderSite != null)
                m_bioRenderSite.ShowProgress(string.Format("{0} {1}", state, subState));
        }
        #endregion
    }
}
