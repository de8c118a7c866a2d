using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
	/// Picture that marks the state on a state matrix: drawn at ScalingFactor of the matrix size
	/// with its HotSpot (image pixels) placed on the state point.
	/// </summary>
	public class StateMatrixIndicatorImage
	{
		public Image Image;
		public float ScalingFactor;
		public Point HotSpot;
	}
}
