/*
 * Finds plugin types by loading assemblies from a folder tree. The folder scans add every
 * subfolder to the app domain's private probing path, then visit each folder depth-first. They
 * load files matching prefix*.dll and prefix*.exe by simple assembly name, with the current
 * directory switched to the file's folder and restored afterwards. One family of methods keeps
 * non-abstract types that subclass or implement a given type, and the other keeps types with an
 * exact full name. bEatErrors decides whether a partial type load is logged and used or rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using TorreNia.LanveMex.common.utils;
using log4net;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.common.plugins
{
	public class TypeLoader: ITypeLoader
	{
		private static ILog log = LogManager.GetLogger( typeof( TypeLoader ) );

		#region More functions with new naming conventions

		/// <summary>
		/// Returns the interfaces in the assembly whose GetInterfaces list contains base_interface;
		/// that list includes interfaces inherited through other interfaces, not only direct ones.
		/// Null entries from a partial load are skipped.
		/// </summary>
		public static Type[] GetInterfacesInheritedDirectlyFromInterface( Type base_interface, Assembly assy, bool bEatErrors ) 
		{
			List<Type> result = new List<Type>();

			Type[] types = GetTypesFromAssembly( assy, bEatErrors );

			foreach( Type type in types ) 
			{
				if( type != null && type.IsInterface ) 
				{
					List<Type> lst = new List<Type>(type.GetInterfaces());
					if( lst.Contains( base_interface ) ) 
					{
						result.Add( type );
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// When some types can't load, the loader exceptions and any missing file names are logged.
		/// With bEatErrors the partial array from the exception is returned, which holds null for
		/// each type that failed; otherwise the exception is rethrown.
		/// </summary>
		static Type[] GetTypesFromAssembly( Assembly assembly, bool bEatErrors ) 
		{
			Type[] types = null;

			try 
			{
				types = assembly.GetTypes();
			} 
			catch( ReflectionTypeLoadException ex ) 
			{
				log.ErrorFormat( StringsVerifier.LoggedString("Error loading types from assembly {0}." + Environment.NewLine + "Details follow."), assembly );
				log.Error( ex );

				foreach( Exception loaderException in ex.LoaderExceptions ) 
				{
					log.Error( loaderException );
					if( loaderException is FileNotFoundException ) 
					{
						FileNotFoundException fnf = loaderException as FileNotFoundException;
						log.ErrorFormat( StringsVerifier.LoggedString("Additional info: '{0}'"), fnf.FileName );
					}
				}

				if( !bEatErrors ) 
				{
					throw;
				}

				types = ex.Types;
			}

			return types;
		}



		#endregion


		public static Type[] GetAllImplementedInterfaces(Type t)
		{
			return t.GetInterfaces();
		}



		/// <summary>
		/// Throws unless InterfaceType is an interface, and returns null rather than an empty array
		/// when the scan adds no types. Subfolders go on the probing path before loading so that
		/// Assembly.Load by simple name can resolve files in them.
		/// </summary>
		public virtual Type[] GetTypesForInterface( Uri ClassPath, string AssemblyNamePrefix, Type InterfaceType, bool bEatErrors )
		{
			if( !InterfaceType.IsInterface ) 
			{
				throw new ArgumentException("InterfaceType is not interface");
			}

			AppendAllSubfoldersToAppDomainPrivatePath( AppDomain.CurrentDomain, new DirectoryInfo( ClassPath.LocalPath ) );

			List<Type> typeList = new List<Type>();
			DirectoryInfo classPathDirectoryInfo = new DirectoryInfo( ClassPath.LocalPath );

			if( 0 < GetTypes( classPathDirectoryInfo, AssemblyNamePrefix, typeList, InterfaceType, bEatErrors ) )
			{
				return typeList.ToArray();
			}
			return null;
		}


		/// <summary>
		/// The folder comes from the calling assembly's CodeBase URI. 'First' follows scan order:
		/// .dll files before .exe files in each folder, and a folder's own files before its
		/// subfolders. Returns null if nothing matches.
		/// </summary>
		public virtual Type GetFirstTypeForInterfaceNextToCallingAssembly( string AssemblyNamePrefix, Type InterfaceType, bool bEatErrors )
		{
			Uri callingAssemblyLocalPath = new Uri( Assembly.GetCallingAssembly().CodeBase );
			String callingAssemblyFolder = Path.GetDirectoryName( callingAssemblyLocalPath.LocalPath );

			Type[] typesForInterface = GetTypesForInterface( new Uri( callingAssemblyFolder ), AssemblyNamePrefix, InterfaceType, bEatErrors );

			if( typesForInterface != null && 0 < typesForInterface.Length ) 
			{
				return typesForInterface[0];
			}
			return null;
		}

		/// <summary>
		/// Runs the same search as GetFirstTypeForInterfaceNextToCallingAssembly, then creates the
		/// type with its parameterless constructor; Activator throws if the type has none.
		/// </summary>
		public virtual object ActivateFirstTypeForInterfaceFoundNextToCallingAssembly( string AssemblyNamePrefix, Type InterfaceType, bool bEatErrors ) 
		{
			Uri callingAssemblyLocalPath = new Uri( Assembly.GetCallingAssembly().CodeBase );
			String callingAssemblyFolder = Path.GetDirectoryName( callingAssemblyLocalPath.LocalPath );

			Type[] typesForInterface = GetTypesForInterface( new Uri( callingAssemblyFolder ), AssemblyNamePrefix, InterfaceType, bEatErrors );

			if( typesForInterface != null && 0 < typesForInterface.Length ) 
			{
				return Activator.CreateInstance( typesForInterface[0] );
			}

			return null;
		}



		/// <summary>
		/// Recursive. A failure to list a folder's subfolders is logged and stops the descent below
		/// that folder only, after the folder itself has been added.
		/// </summary>
		private void AppendAllSubfoldersToAppDomainPrivatePath( AppDomain domain, DirectoryInfo base_folder ) 
		{
			domain.AppendPrivatePath( base_folder.FullName );

			try 
			{
				DirectoryInfo[] subfolders = base_folder.GetDirectories();
				if( subfolders != null ) 
				{
					for( int j = 0; j < subfolders.Length; ++j ) 
					{
						AppendAllSubfoldersToAppDomainPrivatePath( domain, subfolders[j] );
					}
				}
			} 
			catch( Exception x ) 
			{
				log.Error( x );
			}
		}

		/// <summary>
		/// Returns how many types this folder and its subfolders added, counted from the list's
		/// size on entry, so callers can test for zero.
		/// </summary>
		private int GetTypes( DirectoryInfo classPath, string AssemblyNamePrefix, List<Type> types, Type interfaceType, bool bEatErrors )
		{
			int initLength = types.Count;

			ProcessFiles( classPath.GetFiles( AssemblyNamePrefix + "*.dll" ), types, interfaceType, bEatErrors );
			ProcessFiles( classPath.GetFiles( AssemblyNamePrefix + "*.exe" ), types, interfaceType, bEatErrors );

			DirectoryInfo[] folders = classPath.GetDirectories();
			if( folders != null )
			{
				for( int j = 0; j < folders.Length; ++j )
				{
					GetTypes( folders[j], AssemblyNamePrefix, types, interfaceType, bEatErrors );
				}
			}

			return types.Count - initLength;
		}

		/// <summary>
		/// A FileNotFoundException from one file is logged, and the loop goes on to the next file.
		/// </summary>
		private void ProcessFiles( FileInfo[] files, List<Type> types, Type interfaceType, bool bEatErrors )
		{
			if( files != null )
			{
				for( int i=0; i<files.Length; ++i )
				{
					FileInfo  file = files[i];
					try
					{
						ProcessModule( file, types, interfaceType, bEatErrors );
					}
					catch( FileNotFoundException x )
					{
						log.WarnFormat( StringsVerifier.LoggedString("Could not process file '{0}'"), file.FullName );
						log.Warn( x );
						if( log.IsDebugEnabled )
						{
							log.Debug( x.Message, x );
							log.Debug( x.FusionLog, x );
						}
						else
						{
							log.Warn( x.Message, x );
						}
					}
				}
			}
		}

		/// <summary>
		/// The finally block restores the previous working directory on both success and failure. A
		/// file that isn't a managed assembly raises BadImageFormatException and is skipped
		/// silently. Other failures are logged, together with each loader exception of a
		/// ReflectionTypeLoadException, and the file contributes no types.
		/// </summary>
		private void ProcessModule( FileInfo moduleName, List<Type> typesResult, Type interfaceType, bool bEatErrors )
		{
			string      file = moduleName.FullName;
			string      workingDirectory = Environment.CurrentDirectory;
			string		fileFolderName	 = Path.GetDirectoryName(file);
			bool		bSetCurrentDir	 = ( fileFolderName != null && fileFolderName != string.Empty );

			// here various security exceptions are possible
			// ignore all that happen and simply don't do anything
			try 
			{
				if( bSetCurrentDir ) 
				{
					Environment.CurrentDirectory = fileFolderName;
				}
				Assembly ass = Assembly.Load( Path.GetFileNameWithoutExtension(file) );
				typesResult.AddRange( InternalScanAssembly( ass, interfaceType, bEatErrors ) );
			}
			catch( BadImageFormatException )
			{
			}
			catch( Exception x )
			{
				log.Error( x );
				if( x is ReflectionTypeLoadException ) 
				{
					ReflectionTypeLoadException RTLException = (ReflectionTypeLoadException)x;

					foreach( Exception e in RTLException.LoaderExceptions ) 
					{
						log.Error( e );
					}
				}
			}
			finally
			{
				if( bSetCurrentDir )
				{
					Environment.CurrentDirectory = workingDirectory;
				}
			}
		}

		/// <summary>
		/// Exact match against every interface the type implements, inherited ones included.
		/// </summary>
		private bool IsInterfaceImplementedInType( Type type, Type interfaceType )
		{
			Type[] interfaces = type.GetInterfaces();
			if( interfaces != null )
			{
				for( int i=0; i<interfaces.Length; ++i )
				{
					if( interfaces[i].Equals( interfaceType ) ) return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Returns null when nothing matches. Unlike the interface scan, an assembly that partly
		/// fails to load contributes no types here, since GetTypes has no bEatErrors path.
		/// </summary>
		public virtual List<Type> GetTypesByFullName( Uri classPath, string AssemblyNamePrefix, string TypeFullName )
		{
			AppendAllSubfoldersToAppDomainPrivatePath( AppDomain.CurrentDomain, new DirectoryInfo( classPath.LocalPath ) );

			List<Type> typeList = new List<Type>();
			DirectoryInfo classPathDirectoryInfo = new DirectoryInfo( classPath.LocalPath );
			if( 0 < GetTypes( classPathDirectoryInfo, AssemblyNamePrefix, typeList, TypeFullName ) )
			{
				return typeList;
			}
			return null;
		}

		private int GetTypes( DirectoryInfo classPath, string AssemblyNamePrefix, List<Type> types, string TypeFullName )
		{
			int initLength = types.Count;

			ProcessFiles( classPath.GetFiles( AssemblyNamePrefix + "*.dll" ), types, TypeFullName );
			ProcessFiles( classPath.GetFiles( AssemblyNamePrefix + "*.exe" ), types, TypeFullName );

			DirectoryInfo[] folders = classPath.GetDirectories();
			if( folders != null )
			{
				for( int j = 0; j < folders.Length; ++j )
				{
					// Each subfolder is added to the probing path again before descending;
					// GetTypesByFullName has already added all of them.
					AppDomain.CurrentDomain.AppendPrivatePath( folders[j].FullName );
					GetTypes( folders[j], AssemblyNamePrefix, types, TypeFullName );
				}
			}

			return types.Count - initLength;
		}

		private void ProcessFiles( FileInfo[] files, List<Type> types, string TypeFullName )
		{
			if( files != null )
			{
				for( int i=0; i<files.Length; ++i )
				{
					try
					{
						ProcessModule( files[i], types, TypeFullName );
					}
					catch( FileNotFoundException x )
					{
						if( log.IsDebugEnabled )
						{
							log.Debug( x.Message, x );
							log.Debug( x.FusionLog, x );
						}
						else
						{
							log.Warn( x.Message, x );
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares Type.FullName exactly, so namespace and casing must match. A
		/// BadImageFormatException is logged only at debug level, and other failures are logged
		/// together with the parameters.
		/// </summary>
		private void ProcessModule( FileInfo moduleName, List<Type> result, string TypeFullName )
		{
			string      file = moduleName.FullName;
			string      workingDirectory = Environment.CurrentDirectory;
			string		fileFolderName	 = Path.GetDirectoryName(file);
			bool		bSetCurrentDirectory	 = ( fileFolderName != null && fileFolderName != string.Empty );

			// here various security exceptions are possible
			// ignore all that happen and simply don't do anything
			try 
			{
				if( bSetCurrentDirectory ) 
				{
					Environment.CurrentDirectory = fileFolderName;
				}
				Assembly ass = Assembly.Load( Path.GetFileNameWithoutExtension(file) );
				Type[] types = ass.GetTypes();
				if( types != null )
				{
					for( int i = 0; i < types.Length; ++i )
					{
						if( types[i].FullName == TypeFullName )
						{									
							result.Add( types[i] );
						}
					}
				}
			}
			catch( BadImageFormatException x )
			{
				log.Debug( x );
			}
			catch( Exception x )
			{
				string message = string.Format( StringsVerifier.LoggedDebugString("Function parameters: moduleName: {0}, TypeFullName: {1}"), moduleName, TypeFullName );
				log.Error( message );
				log.Error( x );
			}
			finally
			{
				if( bSetCurrentDirectory )
				{
					Environment.CurrentDirectory = workingDirectory;
				}
			}
		}



		/// <summary>
		/// Keeps a type that derives from interfaceType or lists it among its interfaces, provided
		/// it isn't abstract; this also drops interfaces themselves. Nulls from a partial load are
		/// skipped.
		/// </summary>
		private List<Type> InternalScanAssembly( Assembly assembly, Type interfaceType, bool bEatErrors )
		{
			Type [] types = GetTypesFromAssembly( assembly, bEatErrors );

			List<Type> result = new List<Type>();

			if( types != null )
			{
				for( int i = 0; i < types.Length; ++i )
				{
					if( types[i] == null ) 
					{
						continue;
					}
					if( types[i].IsSubclassOf( interfaceType ) ||
						IsInterfaceImplementedInType(types[i], interfaceType)) 
					{
						if( types[i].IsAbstract == false ) 
						{
							result.Add( types[i] );
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Scans one already loaded assembly without any folder search. Unlike the Uri overload, it
		/// returns an empty array rather than null when nothing matches, and it doesn't check that
		/// InterfaceType is an interface.
		/// </summary>
		public Type[] GetTypesForInterface( Assembly assembly, Type InterfaceType, bool bEatErrors )
		{
			return InternalScanAssembly( assembly, InterfaceType, bEatErrors).ToArray();
		}
	}
}
