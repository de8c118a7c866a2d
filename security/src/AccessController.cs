/*
 * Finds every concrete IAction type in the assemblies of the startup folder and turns each into an
 * Action instance, while subclasses supply the current user and the per-type check. A static slot
 * holds the controller that other code consults. Each lookup rebuilds the list, so callers get new
 * Action objects every time.
 */
using System;
using System.Collections;
using System.Diagnostics;
using log4net;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.plugins;


namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// AccessController is used to check whether the current user
	/// has rights to perform actions
	/// </summary>
	public abstract class AccessController : IAccessController
	{
		/// <summary>
		/// Shared by all callers and assigned without locking; it stays null until some caller sets
		/// it.
		/// </summary>
		private static IAccessController m_CurrentDatabaseAccessController = null;
		private static readonly	ILog	log = LogManager.GetLogger(typeof(AccessController));

		public abstract User GetCurrentUser();
		public abstract bool CheckAccess(Type action_type);

		public static IAccessController CurrentDatabaseAccessController
		{
			get
			{
				return m_CurrentDatabaseAccessController;
			}
			set
			{
				m_CurrentDatabaseAccessController = value;
			}
		}

		public static Action[] GetAvailableActions()
		{
			return InternalGetAvailableActions();
		}

		/// <summary>
		/// Returns all Actions found in the assemblies of the application folder
		/// </summary>
		/// <returns></returns>
		private static Action[] InternalGetAvailableActions()
		{
			Uri uri = new Uri("file://" + System.Windows.Forms.Application.StartupPath);
			ITypeLoader loader = new TypeLoader();

			// A null result means no types were found and yields an empty array rather than null.
			Type[] types = loader.GetTypesForInterface(uri, "", typeof(IAction), false);
			if (types == null)
				return new Action[]{};

			ArrayList	actions = new ArrayList();
			foreach (Type t in types)
			{
				if (t == typeof(Action) )
					continue;

				try
				{
					object	o = Activator.CreateInstance(t, true);
					// Contains compares through Action.Equals, that is by id, so a type whose id
					// was already collected throws here, is logged below and is left out.
					if (actions.Contains(o))
						throw new ArgumentException("duplicate Actions");

					actions.Add(Activator.CreateInstance(t,true));

				}
				catch(Exception e)
				{
					string	strStack = e.StackTrace.Substring(e.StackTrace.LastIndexOf("\n")+1).TrimStart(new char[] {'\r', '\n' ,' '});
					string	exInfo = String.Format("{0} {1}:\r\n{2}",e.GetType().ToString(),strStack,e.Message);
					log.Warn(exInfo);
					log.Error("Type: " + t.ToString());
					continue;
				}
			}

			Action[] result = new Action[actions.Count];
			actions.CopyTo(result);
			return result;
		}

		public static Action GetActionByUid(string UID)
		{
			// Rebuilds the full list on each call; the first action whose id matches exactly is
			// returned, and null means no match.
			Action[] act = GetAvailableActions();
			foreach (Action action in act)
			{
				if (action.id == UID)
				{
					return action;
				}
			}

			return null;
		}
	}
}
