/*
 * Exposes a report pie element through IPie by forwarding each member to the pie control that the
 * element draws, taken from DrawControl in the constructor. Title and size go through
 * DrawControlWrapper. Only a positioned constructor exists, so a pie wrapper gets its place and
 * size in the document when it is made.
 */
using System.Drawing;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Report pie: forwards IPie to the pie control drawn inside the element.
	/// </summary>
	public class PieWrapper : DrawControlWrapper, IPie
	{
		protected IPie m_Pie;

		public PieWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, Document doc)
			: base(control, x, y, width, height, doc)
		{
			m_Pie = control.DrawControl as IPie;
		}

		public int AddSector(double Value, string text, Color color)
		{
			return m_Pie.AddSector(Value, text, color);
		}

		public int SectorCount
		{
			get { return m_Pie.SectorCount; }
		}

		/// <summary>
		/// The percentage comes from the pie control, worked out from the sectors added to it.
		/// </summary>
		public double GetSectorPercent(int index)
		{
			return m_Pie.GetSectorPercent(index);
		}

		/// <summary>
		/// The 3D settings live only in the pie control; the wrapper keeps no copy of them.
		/// </summary>
		public bool Is3D
		{
			get { return m_Pie.Is3D; }
			set { m_Pie.Is3D = value; }
		}

		public int Depth3D
		{
			get { return m_Pie.Depth3D; }
			set { m_Pie.Depth3D = value; }
		}

		public int Angle3D
		{
			get { return m_Pie.Angle3D; }
			set { m_Pie.Angle3D = value; }
		}

		public ILegends Legends
		{
			get { return m_Pie.Legends; }
		}

		public ILabels Labels
		{
			get { return m_Pie.Labels; }
		}
	}
}
