/*
 * Wraps a stream in a SharpZipLib compressor or decompressor picked by CompressionMethod; None and
 * any unlisted value return the given stream unchanged.
 */
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

namespace TorreNia.LanveMex.common.compression
{
	public enum CompressionMethod
	{
		None, GZip, BZip2, Zip
	}
	
	public class CompressionHelper
	{
		public static Stream GetCompressedOutputStream(Stream TargetOutputStream, CompressionMethod CompressionMethod)
		{
			switch(CompressionMethod)
			{
				case CompressionMethod.BZip2:
					BZip2OutputStream strm = new BZip2OutputStream(TargetOutputStream);
					// IsStreamOwner is false, so closing the compressor finishes its output but
					// leaves the target stream open for the caller.
					strm.IsStreamOwner = false;
					return strm;
				case CompressionMethod.GZip:
					GZipOutputStream gzip = new GZipOutputStream(TargetOutputStream);
					gzip.IsStreamOwner = false;
					return gzip;
				case CompressionMethod.Zip:
					ZipOutputStream zip = new ZipOutputStream(TargetOutputStream);
					zip.IsStreamOwner = false;
					return zip;
				default: 
					return TargetOutputStream;
			}
		}

		public static Stream GetDecompressedInputStream(Stream CompressedInputStream, CompressionMethod CompressionMethod)
		{
			switch(CompressionMethod)
			{
				case CompressionMethod.BZip2:
				{
					// Unlike the output side, ownership is not changed here, so these wrappers
					// keep the library's default.
					return new BZip2InputStream(CompressedInputStream);
				}
				case CompressionMethod.GZip:
				{
					return new GZipInputStream(CompressedInputStream);
				}
				case CompressionMethod.Zip:
				{
					return new ZipInputStream(CompressedInputStream);
				}
				default: 
					return CompressedInputStream;
			}
		}
	}
}
