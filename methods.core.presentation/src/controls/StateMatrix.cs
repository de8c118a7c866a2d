/*
 * Two colour sets for the red, yellow and green zones of a state matrix: one returns plain named
 * colours, the other returns softer fully opaque tones, each having its two other channels at 70
 * and its main channels at 250.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using log4net;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	internal class StateMatrixClearColors : IStateMatrixColorsProvider
	{
		public Color RedZoneColor
		{
			get
			{
				return Color.Red;
			}
		}

		public Color YellowZoneColor
		{
			get
			{
				return Color.Yellow;
			}
		}

		public Color GreenZoneColor
		{
			get
			{
				return Color.Green;
			}
		}
	}

	internal class StateMatrixWithGradientColors : IStateMatrixColorsProvider
	{
		public Color RedZoneColor
		{
			get
			{
				return Color.FromArgb(255, 250, 70, 70);
			}
		}

		public Color YellowZoneColor
		{
			get
			{
				return Color.FromArgb(255, 250, 250, 70);
			}
		}

		public Color GreenZoneColor
		{
			get
			{
				return Color.FromArgb(255, 70, 250, 70);
			}
		}

	}

}
