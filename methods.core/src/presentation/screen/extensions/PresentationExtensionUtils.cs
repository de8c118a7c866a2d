/*
 * Each public entry point calls FindExtensions for one extension interface. FindExtensions creates
 * one instance of every found type, keeps those whose MethodId equals the given id and disposes
 * the rest. The two runners then pass each kept extension to Run, which calls its
 * MakePresentation, logs an exception and disposes the extension in every case. An extension that
 * fails does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;

using TorreNia.LanveMex.common.plugins;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.core.presentation.screen.extensions
{
	/// <summary>
	/// Finds the presentation extensions of a method: the classes of the method*.dll plug-ins next to the program
	/// that implement the extension interface and name that method. A failing extension is logged and skipped.
	/// </summary>
	public static class PresentationExtensionUtils
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(PresentationExtensionUtils));

		private static T[] FindExtensions<T>(string methodId) where T : class, IExtension
		{
			// The search folder comes from this assembly's CodeBase URI (LocalPath turns the file
			// URI into a path), so plug-ins are looked up beside this assembly and not in the
			// current directory.
			string folder = Path.GetDirectoryName(new Uri(typeof(PresentationExtensionUtils).Assembly.CodeBase).LocalPath);
			Type[] types = new TypeLoader().GetTypesForInterface(new Uri(folder), StringsVerifier.AssemblyNamePart("method"), typeof(T), true);
			List<T> result = new List<T>();
			// A null type list is treated as empty, so the result is then an empty array.
			foreach (Type type in types ?? new Type[0])
			{
				try
				{
					// Needs a public parameterless constructor; if creating the instance or
					// reading MethodId throws, the type is logged by its full name and skipped.
					T extension = (T)Activator.CreateInstance(type);
					// An exact string match decides; instances for other methods are disposed at
					// once because they never reach a caller.
					if (extension.MethodId == methodId)
						result.Add(extension);
					else
						extension.Dispose();
				}
				catch (Exception e)
				{
					log.Error(type.FullName, e);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// The returned extensions are not disposed here; the caller owns them.
		/// </summary>
		public static IMethodDynamicsPresentationExtension[] FindDynamicsPresentationExtensions(string methodId)
		{
			return FindExtensions<IMethodDynamicsPresentationExtension>(methodId);
		}

		public static void FindAndRunDynamicsPresentationExtensionsForMethod(string methodId, IOutputData[] processed_data, IPresentationTreeNode presentation_tree_node)
		{
			foreach (IMethodDynamicsPresentationExtension extension in FindDynamicsPresentationExtensions(methodId))
			{
				// The delegate runs at once inside Run, so each extension is used and then
				// disposed before the next one runs.
				Run(extension, delegate { extension.MakePresentation(processed_data, presentation_tree_node); });
			}
		}

		public static void FindAndRunDataPresentationExtensionsForMethod(string methodId, IOutputData processing_results, IPresentationTreeNode presentation_tree_node, ISettingsPack settings)
		{
			foreach (IMethodDataPresentationExtension extension in FindExtensions<IMethodDataPresentationExtension>(methodId))
			{
				Run(extension, delegate { extension.MakePresentation(processing_results, presentation_tree_node, settings); });
			}
		}

		/// <summary>
		/// The finally block disposes the extension whether make succeeded or threw.
		/// </summary>
		private static void Run(IExtension extension, Action make)
		{
			try
			{
				make();
			}
			catch (Exception e)
			{
				log.Error(extension.GetType().FullName, e);
			}
			finally
			{
				extension.Dispose();
			}
		}
	}
}
