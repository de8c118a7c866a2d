using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.Drawing.Design;

using TorreNia.LanveMex.widgets;
using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;



namespace TorreNia.LanveMex.methods.core.presentation.script.report.controls
{
	/// <summary>
	/// Класс отображения текста для отчета
	/// </summary>
	public class ReportTextBox : ReportControl, interfaces.ITextBox
	{
        #region Static/Const
        /// <summary>
        /// Маска по умолчанию
        /// </summary>
        public static readonly string Tag_FloatingPointFormat = @"%%F";
        
        #endregion

		#region Constructors and finalizers
		
        /// <summary>
        /// Конструктор
        /// </summary>
        public ReportTextBox( int width, int height ):base(width, height)
        {
           // This leaves five units of horizontal padding on each side, so text does not touch the
           // left or right border.
           this.Padding = new Padding(5,0,5,0);
        }

        #endregion

		#region Public methods

		/// <summary>
		/// Делает string из object с учетом параметров
		/// </summary>
		/// <param name="value">Объект</param>
		/// <returns>Вернет преобразованную объект в string</returns>
		public string Transform(object value)
		{
			// The value is formatted with the current format string, and then any "%%F" left in
			// the result is replaced by that same format string.
			if (value is float)
			{
				float newValue = (float)value;
				// For example, 3.14159f with the default "N2" format gives "3.14" in an
				// invariant-like culture.
				string result = Regex.Replace(newValue.ToString(floatingPointFormatString), Tag_FloatingPointFormat, this.FloatingPointFormatString);
				return result;
			}
			if (value is double)
			{
				double newValue = (double)value;
				string result = Regex.Replace(newValue.ToString(floatingPointFormatString), Tag_FloatingPointFormat, this.FloatingPointFormatString);
				return result;
			}
			// A null value throws NullReferenceException here, because the type checks above let
			// it through.
			return value.ToString();
		}


		public string FloatingPointFormatString { get {	return floatingPointFormatString;	}	set { floatingPointFormatString = value; } }
	

		

		#endregion

		#region Private data of instance

		/// <summary>
		/// Формат чисел с плавающей точкой по умолчанию
		/// </summary>
		private string floatingPointFormatString = @"N2";

		#endregion

        #region IReportControlComponent Members

        /// <summary>
        /// This always returns true because the text box can stretch to fit its text.
        /// </summary>
        public override bool HasSpaceAfter(float offset)
        {
            //всегда есть - потому как он может растягиваться
            return true;
        }
        #endregion
    }
}
