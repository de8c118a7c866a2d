namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
	/// Page margins in the report document's units.
	/// </summary>
	public class Margins
	{
		public float Top;
		public float Bottom;
		public float Left;
		public float Right;

		public Margins(float top, float bottom, float left, float right)
		{
			Top = top;
			Bottom = bottom;
			Left = left;
			Right = right;
		}
	}
}
