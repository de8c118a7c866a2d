/*
 * Converts text alignment in both directions between the C1FlexGrid alignment enum and
 * System.Drawing.ContentAlignment, with each direction being a single switch.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.Util.TypeConvert
{
	public class TypeConvert
	{
		public TypeConvert()
		{
		}

		/// <summary>
		/// The General* values map to the matching left alignment, so GeneralCenter and LeftCenter
		/// both give MiddleLeft. Any value not listed gives TopLeft.
		/// </summary>
		internal static System.Drawing.ContentAlignment TextAlignTypeFromC1TextAlignEnum(C1.Win.C1FlexGrid.TextAlignEnum ta)
		{
			switch (ta)
			{
				case C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom:
					return System.Drawing.ContentAlignment.BottomCenter;
				case C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter:
					return System.Drawing.ContentAlignment.MiddleCenter;
				case C1.Win.C1FlexGrid.TextAlignEnum.CenterTop:
					return System.Drawing.ContentAlignment.TopCenter;
				case C1.Win.C1FlexGrid.TextAlignEnum.GeneralBottom:
					return System.Drawing.ContentAlignment.BottomLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter:
					return System.Drawing.ContentAlignment.MiddleLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.GeneralTop:
					return System.Drawing.ContentAlignment.TopLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom:
					return System.Drawing.ContentAlignment.BottomLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter:
					return System.Drawing.ContentAlignment.MiddleLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.LeftTop:
					return System.Drawing.ContentAlignment.TopLeft;
				case C1.Win.C1FlexGrid.TextAlignEnum.RightBottom:
					return System.Drawing.ContentAlignment.BottomRight;
				case C1.Win.C1FlexGrid.TextAlignEnum.RightCenter:
					return System.Drawing.ContentAlignment.MiddleRight;
				case C1.Win.C1FlexGrid.TextAlignEnum.RightTop:
					return System.Drawing.ContentAlignment.TopRight;
				default:
					return System.Drawing.ContentAlignment.TopLeft;
			}
		}

		/// <summary>
		/// Only the Left*, Center* and Right* values are ever returned, never a General* value, so
		/// converting GeneralTop there and back gives LeftTop. Any unlisted value gives LeftTop.
		/// </summary>
		internal static C1.Win.C1FlexGrid.TextAlignEnum C1TextAlignEnumFromTextAlignType(System.Drawing.ContentAlignment ta)
		{
			switch (ta)
			{
				case System.Drawing.ContentAlignment.BottomCenter:
					return C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
				case System.Drawing.ContentAlignment.MiddleCenter:
					return C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
				case System.Drawing.ContentAlignment.TopCenter:
					return C1.Win.C1FlexGrid.TextAlignEnum.CenterTop;
				case System.Drawing.ContentAlignment.BottomLeft:
					return C1.Win.C1FlexGrid.TextAlignEnum.LeftBottom;
				case System.Drawing.ContentAlignment.MiddleLeft:
					return C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
				case System.Drawing.ContentAlignment.TopLeft:
					return C1.Win.C1FlexGrid.TextAlignEnum.LeftTop;
				case System.Drawing.ContentAlignment.BottomRight:
					return C1.Win.C1FlexGrid.TextAlignEnum.RightBottom;
				case System.Drawing.ContentAlignment.MiddleRight:
					return C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
				case System.Drawing.ContentAlignment.TopRight:
					return C1.Win.C1FlexGrid.TextAlignEnum.RightTop;
				default:
					return C1.Win.C1FlexGrid.TextAlignEnum.LeftTop;
			}
		}
	}
}
