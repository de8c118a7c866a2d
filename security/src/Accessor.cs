/*
 * Common base for anything rights attach to: it carries an owner, visibility and read-only flags
 * and the granted actions, while subclasses supply uid, title and description; the file also
 * declares empty access-token types.
 */
using System;

namespace TorreNia.LanveMex.security
{
	public abstract class Accessor
	{
		public abstract string AccessorUid				{get;}
		public abstract string AcessorTitle				{get;}
		public abstract string AcessorDescription		{get;}

		protected object	m_owner;
		protected bool		bVisible = true;
		protected bool		bReadOnly = false;
		
		/// <summary>
		/// Starts as an empty array, not null, so callers may iterate before any actions are
		/// assigned.
		/// </summary>
		protected Action[]	m_AvailableActions = new Action[0];


		public Accessor(object owner)
		{
			m_owner = owner;
		}

		public object Owner
		{
			get
			{
				return m_owner;
			}
		}

		public bool Visible
		{
			get
			{
				return bVisible;
			}
			set
			{
				bVisible = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return bReadOnly;
			}
			set
			{
				bReadOnly = value;
			}
		}

		public Action[] AvailableActions
		{
			get
			{
				return m_AvailableActions;
			}
			set
			{
				m_AvailableActions = value;
			}
		}

		public override string ToString()
		{
			return AcessorTitle;
		}
	}


	internal class AccessToken : IAccessToken
	{
		public AccessToken()
		{
		}


	}

	internal class AccessTokenUnrestricted : AccessToken
	{
		public AccessTokenUnrestricted() : base()
		{
		}
	}

	internal class AccessTokenRestricted : AccessToken
	{
		public AccessTokenRestricted() : base()
		{
		}
	}

}
