using System.Collections.Generic;
using System.IO;

using TorreNia.LanveMex.methods.core.factory;
using TorreNia.LanveMex.pds;

namespace TorreNia.LanveMex.methods.core.oldpds
{
	/// <summary>
	/// Opens a result in the old format as a PDS2 container: the file's blocks are read and converted by the
	/// old-format adaptor of the method they belong to (given, or found by the file's old method id).
	/// </summary>
	public static class OldPdsAdaptor
	{
		public static IContainer GetContainterForOldPdsFile( string fileName, IMethod method )
		{
			using ( Stream stream = File.Open( fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				return Convert( new PdsReader( stream ).Read(), method );
			}
		}

		public static IContainer GetContainterForOldPdsStream( Stream stream )
		{
			return Convert( new PdsReader( stream ).Read(), null );
		}

		private static IContainer Convert( GroupedBlocks blocks, IMethod method )
		{
			if ( method == null )
			{
				List<Block> infos = blocks[typeof( TestInfo )];
				if ( infos.Count == 0 )
				{
					throw new Exception( "The old-format file holds no test information." );
				}
				string id = OldMethodIdsConverter.NewIdFromOldId( ( (TestInfo)infos[0] ).OldMethodId );
				method = MethodFactory.WorkInstance.CreateMethod( id );
				if ( method == null )
				{
					throw new NoCorrespondingMethodFoundException( id );
				}
			}
			return PdsFactory.GetContainer( method.CreateOldPdsMethodAdaptor().Convert( blocks ) );
		}
	}
}
