/*
 * Exposes a report's WinForms control element to script code as IReportWinFormsControl, forwarding
 * the hosted control and its GenerateScript text.
 */
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Framework.Drawing;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements {
  public class WinFormsControlWrapper : ReportElementWrapper, IReportWinFormsControl {
    protected WinFormsControl m_WinFormsControl;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public WinFormsControlWrapper(WinFormsControl control)
      : base(control) {

      // Kept as a WinFormsControl so its members can be reached without casting the base class's
      // field.
      m_WinFormsControl = control;
    }//ctor

    /// <summary>
    /// Конструктор
    /// </summary>
    public WinFormsControlWrapper(WinFormsControl control, float x, float y, float width, float height, Document doc)
      : base(control, x, y, width, height, doc) {

      m_WinFormsControl = control;
    }

    #region IReportWinFormsControl impl
    /// <summary>
    /// Возвращает указатель на контрол WinForms
    /// </summary>
    public Control WinFormsControl {
      get {
        // Returns the Windows Forms control hosted by the report element, not the report element
        // itself.
        return m_WinFormsControl.Control;
      } 
    }

    /// <summary>
    /// Reads and writes the element's GenerateScript value directly, with no checks.
    /// </summary>
    public string GenerateScript {
      get {
        return m_WinFormsControl.GenerateScript;
      }

      set {
        m_WinFormsControl.GenerateScript = value;
      }
    }
    #endregion
  }//class
}//namespace
