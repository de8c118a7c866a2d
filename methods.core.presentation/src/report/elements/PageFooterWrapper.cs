/*
 * Wraps a report page footer so that visual elements can be added to it through IPageFooter.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
    public class PageFooterWrapper : ReportElementWrapper, interfaces.IPageFooter
    {
        public PageFooterWrapper(PerpetuumSoft.Reporting.DOM.PageFooter control)
            : base(control)
        {
        }

        public PageFooterWrapper(PerpetuumSoft.Reporting.DOM.PageFooter control, float x, float y, float width,
            float height, PerpetuumSoft.Reporting.DOM.Document doc)
            : base(control, x, y, width, height, doc)
        {
        }

        #region IPageFooter Members

        /// <summary>
        /// Adds the underlying control of a ReportElementWrapper to the footer; any other element
        /// type makes the as cast null, and the GetControl call then throws.
        /// </summary>
        public void AddElement(interfaces.IVisualElement element)
        {
            (m_Control as PerpetuumSoft.Reporting.DOM.PageFooter).Controls.Add((element as ReportElementWrapper).GetControl());
        }

        #endregion
    }
}
