/*
 * Wraps a report page header so script code can place visual elements in it.
 */
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using PerpetuumSoft.Framework.Drawing;
using PerpetuumSoft.Reporting.DOM;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements {
  public class PageHeaderWrapper : ReportElementWrapper, IPageHeader {

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public PageHeaderWrapper(PageHeader control)
      : base(control) {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    public PageHeaderWrapper(PageHeader control, float x, float y, float width, float height, Document doc)
      : base(control, x, y, width, height, doc) {
    }

    #region IPageHeader impl
    /// <summary>
    /// element must be a ReportElementWrapper and m_Control a PageHeader; the element's underlying
    /// report control is added to the header's Controls.
    /// </summary>
    public void AddElement(IVisualElement element) {
      (m_Control as PageHeader).Controls.Add((element as ReportElementWrapper).GetControl());
    }
    #endregion
  }//class
}//namespace
