using System;
using System.Collections.Generic;
using PerpetuumSoft.Reporting.DOM;

namespace TorreNia.LanveMex.methods.core.presentation.script.report
{
    /// <summary>
    /// Класс, обертывающий документ с отчетом.
    /// </summary>
    public class ReportWrapper: interfaces.IReport, IDisposable
    {
        /// <summary>
        /// Векор сечений отчета.
        /// </summary>
        protected List<ReportPage> m_Pages = new List<ReportPage>(5);

        /// <summary>
        /// Документ с отчетом.
        /// </summary>
        protected Document m_ReportDocument;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="doc">Документ с отчетом.</param>
        public ReportWrapper(Document doc)
        {
            m_ReportDocument = doc;
        }

        #region IDisposable Members

        /// <summary>
        /// Освободить ресурсы.
        /// </summary>
        public void Dispose()
        {
            if (null != m_Pages)
            {
                m_Pages.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Вызывается после завершения формирования отчета.
        /// </summary>
        /// <param name="doc">Сформированный документ с отчетом.</param>
        public void AfterPrepare(Document doc)
        {
            // Wrappers are matched to the prepared document's pages by position. The document must
            // have at least as many pages as there are wrappers, or the indexer fails.
            int count = 0;

            foreach (ReportPage page in m_Pages)
            {
                page.AfterPrepare(doc.Pages[count++]);
            }

            // From here on, the wrapper works on the prepared document instead of the template.
            m_ReportDocument = doc;
        }

        /// <summary>
        /// Возвращает интерфейс сечения.
        /// </summary>
        /// <param name="index">Индекс сечения.</param>
        /// <returns>Интерфейс сечения с указанным индексом.</returns>
        public interfaces.IReportPage GetPage(int index)
        {
            // Missing pages are created on demand. Example: with no pages, GetPage(2) adds three
            // pages, so the index is always valid for zero or more.
            while ( m_Pages.Count < index + 1 )
            {
                Page page = new Page();
                // The name counts the document's pages, which can differ from the wrapper count if
                // the document already had pages.
                page.Name = "Page_" + m_ReportDocument.Pages.Count;
                m_ReportDocument.Pages.Add(page);
                m_Pages.Add(new ReportPage(page));
            }
            
            return m_Pages[index];
        }
        
        /// <summary>
        /// Возвращает имеющиеся сечения отчета.
        /// </summary>
        /// <returns>Массив сечений отчета.</returns>
        public interfaces.IReportPage[] GetPages()
        {
            // Returns a copy, so changes to the returned array do not affect the wrapper list.
            return m_Pages.ToArray();
        }


        /// <summary>
        /// Возвращает количество сечений отчета.
        /// </summary>
        public int PageCount
        {
            get { return m_Pages.Count; }
        }

        /// <summary>
        /// Возвращает и задает имя главного объекта отчета.
        /// </summary>
        public string Name
        {
            get { return m_ReportDocument.Name; }
            set { m_ReportDocument.Name = value; }
        }

        /// <summary>
        /// Содержит директивы using, необходимые для компиляции.
        /// </summary>
        public string Imports
        {
            get { return m_ReportDocument.Imports; }
            set { m_ReportDocument.Imports = value; }
        }

        /// <summary>
        /// Содержит код, вставляемый в скрипт каждого объета.
        /// </summary>
        public string CommonScript
        {
            get { return m_ReportDocument.CommonScript; }
            set { m_ReportDocument.CommonScript = value; }
        }

        /// <summary>
        /// Возвращает и задает используемый язык скриптового программирования.
        /// </summary>
        public interfaces.IScriptLanguage ScriptLanguage
        {
            get
            {
                switch (m_ReportDocument.ScriptLanguage)
                {
                    case PerpetuumSoft.Reporting.DOM.ScriptLanguage.CSharp:
                        return TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.CSharp;
                        
                    case PerpetuumSoft.Reporting.DOM.ScriptLanguage.VisualBasicNET:
                        return TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.VisualBasicNET;

                    case PerpetuumSoft.Reporting.DOM.ScriptLanguage.Custom:
                        return TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.Custom;

                    // Any language without a direct match is reported as VisualBasicNET.
                    default:
                        return TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.VisualBasicNET;
                }
            }
            set
            {
                switch( value )
                {
                    case TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.CSharp:
                        m_ReportDocument.ScriptLanguage = PerpetuumSoft.Reporting.DOM.ScriptLanguage.CSharp;
                        break;

                    case TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.VisualBasicNET:
                        m_ReportDocument.ScriptLanguage = PerpetuumSoft.Reporting.DOM.ScriptLanguage.VisualBasicNET;
                        break;

                    case TorreNia.LanveMex.methods.core.presentation.script.interfaces.IScriptLanguage.Custom:
                        m_ReportDocument.ScriptLanguage = PerpetuumSoft.Reporting.DOM.ScriptLanguage.Custom;
                        break;

                    // An unmatched value leaves the document's language unchanged.
                    default:
                        break;
                }
            }
        }
    }
}
