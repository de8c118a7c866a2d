/*
 * Presents a report component as IClouds by forwarding AddEllipse, Axes, Legends and Labels to the
 * draw control it wraps. The base class receives the component and, in the longer constructor, its
 * position, size and report document.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
    public class CloudsWrapper : DrawControlWrapper, interfaces.IClouds
    {
        protected interfaces.IClouds m_Clouds;

        public CloudsWrapper(controls.ReportControlComponentWrapper control)
            : base(control)
        {
            // The as cast gives null when the draw control does not implement IClouds, and every
            // member then throws NullReferenceException.
            m_Clouds = control.DrawControl as interfaces.IClouds;
        }

        public CloudsWrapper(controls.ReportControlComponentWrapper control, float x, float y, float width,
            float height, PerpetuumSoft.Reporting.DOM.Document doc)
            : base(control, x, y, width, height, doc)
        {
            m_Clouds = control.DrawControl as interfaces.IClouds;
        }

        #region  IClouds Members

        public int AddEllipse(double x, double y, double a, double b, double gamma, System.Drawing.Color color, string text)
        {
            return m_Clouds.AddEllipse(x, y, a, b, gamma, color, text);
        }

        public interfaces.IAxes Axes
        {
            get { return m_Clouds.Axes; }
        }

        public interfaces.ILegends Legends
        {
            get { return m_Clouds.Legends; }
        }

        public interfaces.ILabels Labels
        {
            get { return m_Clouds.Labels; }
        }

        #endregion
    }
}
