#if INCLUDE_BIONEURO_CODE

using System;
using System.Collections;

using info = TorreNia.LanveMex.methods.core;
using str = TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.methods
{
	public partial class MethodSetManager
	{
		/// <summary>
		/// One set per installed complex method: the complex method is the set's root (its id is the set id), its
		/// sub-methods are the items, each with the settings the complex method gives it. A sub-method that is not
		/// installed is left out and logged.
		/// </summary>
		private MethodSet[] GetMethodSetsForComplexMethods()
		{
			ArrayList sets = new ArrayList();

			foreach (info::MethodInfo mi in this.GetAvailableMethods())
			{
				if (!mi.IsComplex)
				{
					continue;
				}

				MethodSet ms = new MethodSet(MethodSetType.ComplexMethod, mi.Alias);
				ms.title = mi.Title;
				ms.comment = mi.Comment;
				ms.set_id = mi.id;
				ms.root_method_info = mi;

				if (mi.SubmethodsWithSettings != null)
				{
					foreach (info::ISimpleMethodWithSettings sub in mi.SubmethodsWithSettings)
					{
						info::MethodInfo sub_mi = this.GetMethodInfo(sub.method_id);
						if (sub_mi == null)
						{
							log.Warn(str::strings.method_not_found_reinstall_software + " " + sub.method_id);
							continue;
						}
						if (sub.settings != null)
						{
							sub_mi.m_Settings = (info::settings.ISettingsPack)sub.settings.Clone();
						}
						ms.Add(sub_mi);
					}
				}

				sets.Add(ms);
			}

			return (MethodSet[])sets.ToArray(typeof(MethodSet));
		}
	}
}
#endif
