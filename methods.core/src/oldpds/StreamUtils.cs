/*
 * Reads primitive values from a binary stream: 32-bit integers via BitConverter in machine byte
 * order, an OLE automation date, and a length-prefixed string in the system default ANSI encoding.
 */
using System;
using System.IO;

namespace TorreNia.LanveMex.methods.core.oldpds
{
	/// <summary>
	/// Summary description for StreamUtils.
	/// </summary>
	class StreamUtils
	{
		public static int ReadInt( Stream stream )
		{
			byte[] bytes = new byte[ 4 ];
			stream.Read( bytes, 0, 4 );
			return BitConverter.ToInt32( bytes, 0 );
		}

		public static ulong ReadUint( Stream stream )
		{
			byte[] bytes = new byte[4];
			stream.Read( bytes, 0, 4 );
			return BitConverter.ToUInt32( bytes, 0 );
		}

		/// <summary>
		/// Расчет дата/время VARIANT.
		/// </summary>
		public static DateTime ReadCOleDateTime( Stream stream )
		{
			// Twelve bytes are consumed, but only the first eight are read as a double counting
			// days from 1899-12-30, with the fraction as time of day. For 1.75 this gives one day
			// plus 18 hours, 1899-12-31 18:00.
			byte[] bytes = new byte[ 12 ];
			stream.Read( bytes, 0, 12 );
			double days = BitConverter.ToDouble( bytes, 0 );

   			DateTime BaseDate = new DateTime(1899,12,30,0,0,0 );

			double dbl_date = days;
			double Days  = Math.Floor( dbl_date );
            double DayTime = Math.Abs( dbl_date - Days );
			double Hours = Math.Floor( DayTime*24 );
            DayTime =  ( DayTime - (Hours/24) );   

			double Mins  = Math.Floor( DayTime*24*60 );
            DayTime = ( DayTime - (Mins/60/24) );  


			double Secs  = Math.Floor( DayTime*24*60*60 );

			TimeSpan ts = new System.TimeSpan( (int)(Days),
											   (int) Hours,
											   (int) Mins,
											   (int) Secs );

			return BaseDate + ts;

		}

		public static string ReadStringInSystemDefaultAnsiEncoding( Stream stream )
		{
			// The four-byte length prefix is rejected when negative or, on seekable streams, when
			// longer than the bytes remaining.
			int NumBytes  = ReadInt(stream);
			if ( NumBytes < 0 || ( stream.CanSeek && NumBytes > stream.Length - stream.Position ) )
			{
				throw new InvalidDataException( "String length is out of range." );
			}
			byte[] bytes = new byte[NumBytes];
			stream.Read( bytes, 0, NumBytes );

			return System.Text.Encoding.Default.GetString( bytes );

		}



	}
}
