/*
 * Lets a script-facing wrapper hand back its underlying report-engine ReportControl.
 */
using PerpetuumSoft.Reporting.DOM;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public interface IReportControl
    {
        ReportControl GetControl();
    }
}
