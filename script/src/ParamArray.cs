/*
 * Describes one script parameter: its name, comment, kind, the .NET type and the object to expose.
 * Because it derives from List<ParamArray>, it also serves as the list of parameters. Compiler
 * walks such a list: Reference entries supply an assembly through assy, and the other entries
 * supply LinkType for references. Entries for which IsObjectReference is true become shared fields
 * of the generated globals class and receive Link after compilation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TorreNia.LanveMex.script.engine;

namespace TorreNia.LanveMex.script
{
	/// <summary>
	/// Summary description for ParamArray.
	/// </summary>
	/// 
	public class ParamArray:List<ParamArray> 
	{
		public string Comment = string.Empty;
		public string Name = string.Empty;

		/// <summary>
		/// Written into the generated globals class as the field's type, through its ToString, for
		/// example System.String.
		/// </summary>
		public Type LinkType;
		/// <summary>
		/// Assigned to the shared field by FieldInfo.SetValue after compilation, so it must be
		/// assignable to LinkType or SetValue throws.
		/// </summary>
		public object Link;

		public ParamKind ParamKind;

		/// <summary>
		/// MakeAssemblyReference sets this, and Compiler passes it to ReferenceCache.AddAssembly
		/// for Reference entries.
		/// </summary>
		public Assembly assy;

		/// <summary>
		/// Reference and None are excluded; all other kinds become globals fields.
		/// </summary>
		public bool IsObjectReference()
		{
			if (ParamKind == ParamKind.General ||
			    ParamKind == ParamKind.Input ||
			    ParamKind == ParamKind.Output ||
			    ParamKind == ParamKind.Helper ||
			    ParamKind == ParamKind.Dependency ||
			    ParamKind == ParamKind.Global)
			    return true;
			else
				return false;
		}

		/// <summary>
		/// Returns a new list of the direct children of pile_of_params whose kind equals
		/// param_class; nested children are not searched. The returned list itself carries
		/// param_class, an empty name and comment, and a null type and link. An empty input gives
		/// an empty list.
		/// </summary>
		public static ParamArray GetParamsOfType(ParamArray pile_of_params, ParamKind param_class)
		{
			ParamArray ret = new ParamArray(param_class, "", "", null, null);
			
			foreach (ParamArray p in pile_of_params)
			{
				if(p.ParamKind == param_class)
					ret.Add(p);
			}

			return ret;
		}

		public static ParamArray MakeAssemblyReference(Assembly _assy)
		{
			// Name, LinkType and Link keep their defaults, so the entry adds no globals field,
			// because IsObjectReference is false for Reference.
			ParamArray ret = new ParamArray();
			ret.assy = _assy;
			ret.ParamKind = ParamKind.Reference;
			return ret;
		}

		#region Constructors
		public ParamArray()
		{
		}

		public ParamArray(ParamKind param_class, string name, string comment, Type type, object instance)
		{
			Name = name;
			Comment = comment;
			ParamKind = param_class;
			LinkType = type;
			Link = instance;
		}
		#endregion
	}
}
