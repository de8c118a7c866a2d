/*
 * Declares cloneable, report-wide options: a company name and a logo file name.
 */
namespace TorreNia.LanveMex.methods.core
{
	using System;
    
   //---------------------------------------------------------------------------
	public interface IGlobalReportOptions : ICloneable
	{
		string CompanyName
		{
			get;
			set;
		}
		string LogoFileName
		{
			get;
			set;
		}
	}
}
