/*
 * Typed list of method descriptions together with set metadata such as id, alias, title, comment
 * and an optional root method. The set type decides which settings categories are protected,
 * whether the structure can be edited and whether the set is granulated. Equality compares alias,
 * comment, count, the three values derived from the type and each element in order. The hash code
 * depends on set_id only.
 */
namespace TorreNia.LanveMex.shell.physio.common.methods
{
    using System;
    using System.Collections;
    using MethodCore = TorreNia.LanveMex.methods.core;

    public class MethodSet : CollectionBase
	{
        public MethodCore.MethodInfo root_method_info = null;
        public string alias = string.Empty;
        public string comment = string.Empty;
        public string set_id = string.Empty;
        public string title = string.Empty;

        private MethodSetType SetType;
        public MethodSetType Type { get { return SetType; } }

		public MethodSet() {}
		public MethodSet(MethodSetType type, string ShortName)
		{
			SetType = type;
            alias = ShortName;
            title = ShortName;
        }
		public MethodSet(MethodSetType type, string ShortName, MethodCore.MethodInfo mi)
		{
			SetType = type;
            alias = ShortName;
			Add(mi);
		}

        // Copy contructor
        public MethodSet( MethodSet src )
        {
            foreach ( MethodCore.MethodInfo mi in src )
            {
                Add( new MethodCore.MethodInfo( mi ) );
            }
            set_id = src.set_id;
            SetType = src.SetType;
            title = src.title;
            alias = src.alias;
            comment = src.comment;
            if (src.root_method_info != null)
            {
                root_method_info = new MethodCore.MethodInfo(src.root_method_info);
            }
        }


		/// <summary>
		/// Standard and ComplexMethod sets protect the System category, and every other type
		/// protects None.
		/// </summary>
		public MethodCore.settings.Category ProtectedSettingsCategories { get { return (Type == MethodSetType.Standard || Type == MethodSetType.ComplexMethod) ? MethodCore.settings.Category.System : MethodCore.settings.Category.None; } }

		public bool IsStructureEditable { get { return Type == MethodSetType.Custom || Type == MethodSetType.Dynamic; } }
		public bool IsGranulated { get { return Type == MethodSetType.Raw; } }

        public MethodCore.MethodInfo this[int index]
        {
            get{ return (MethodCore.MethodInfo)List[index]; }
            set{ List[index] = value; }
        }

        public int Add( MethodCore.MethodInfo mi )
        {
            return List.Add( mi );
        }

        public int IndexOf( MethodCore.MethodInfo mi )
        {
            return List.IndexOf( mi );
        }

        public void Insert(int index, MethodCore.MethodInfo mi)
        {
            List.Insert( index, mi );
        }

        public void Remove( MethodCore.MethodInfo mi )
        {
            List.Remove( mi );
        }

        public bool Contains( MethodCore.MethodInfo mi )
        {
            return List.Contains( mi );
        }

		public override string ToString(){ return alias; }
		
		public override int GetHashCode()
		{
			return set_id.GetHashCode();
		}

		/// <summary>
		/// The operands are cast to object so that these null checks do not call this operator
		/// again. Both null gives true, a null left side gives false, and otherwise Equals decides,
		/// so the right side may be any object.
		/// </summary>
		public static bool operator ==(MethodSet ms1, object ms2)
		{
			object o1 = ms1;
			object o2 = ms2;
			if (o1 == null && o2 == null) return true;
			if (o1 == null) return false;
			return ms1.Equals(ms2);
		}

		public static bool operator !=(MethodSet ms1, object ms2)
		{
			return !(ms1 == ms2);
		}

		/// <summary>
		/// Counts the entries whose m_id equals the given id, so duplicates of one method are each
		/// counted.
		/// </summary>
		public int GetMethodInstanceCount( string strMethodId )
		{
			int rc = 0;

			foreach (MethodCore.MethodInfo mi in List)
			{
				if ( mi.m_id == strMethodId )
					rc++;
			}
			return rc;
		}

		/// <summary>
		/// Zero-based position of the given entry among the entries that share its m_id, found with
		/// ==. For the list [A1, B, A2], A2 gives 1. With no entry of that id the result is -1, and
		/// when only the given entry itself is missing the result is the number of same-id entries
		/// minus one.
		/// </summary>
		public int GetMethodInstanceIndex( MethodCore.MethodInfo method_info_of_interest )
		{
			int rc = -1;

			foreach ( MethodCore.MethodInfo mi in List )
			{
				if ( mi.m_id == method_info_of_interest.m_id )
				{
					++rc;

					if ( mi == method_info_of_interest )
						break;
				}
			}
			return rc;
		}

		/// <summary>
		/// set_id, title and Type are not compared directly, so Type counts only through the three
		/// values derived from it. Elements must be equal at each index, so the same methods in a
		/// different order are not equal.
		/// </summary>
		public bool Equals(object obj)
		{
			if (obj == null) return false;
			if (!(obj is MethodSet)) return false;
			MethodSet op2 = (MethodSet)obj;

			if (Object.ReferenceEquals(this, op2)) return true;

			//Check same string values.
			if (alias != op2.alias || comment != op2.comment) return false;

			//Check type counts
			if (Count != op2.Count) return false;
			if (ProtectedSettingsCategories != op2.ProtectedSettingsCategories) return false;
			if (IsGranulated != op2.IsGranulated) return false;
			if (IsStructureEditable != op2.IsStructureEditable) return false;

			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Equals(op2[i])) {
					return false;
				}
			}
			return true;
		}
    }
}
