/*
 * Contract for a bounded span of values with a size, editable text and colour, and an attached tag
 * object.
 */
using System.Drawing;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.monitor.plotter;

namespace TorreNia.LanveMex.monitor
{
    public interface ISection
    {
	double GetLowerBound();
	double GetUpperBound();
	double GetSize();
	string GetText();
	void SetText(string strText);
	object GetTag();
	Color GetColor();
	void SetColor(Color color);
    }
}
