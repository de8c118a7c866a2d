/*
 * Holds the methods assigned to a patients team as AssignedMethodInfo entries, built from a plain
 * MethodSet by wrapping each of its methods with this set as owner. Besides the list it carries a
 * comment, inspection type and place, and a team owner, and NextNotFinished picks the entry to run
 * next.
 */
using System;
using System.Reflection;

using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
    public class AssignedMethodSet: MethodSet
    {
        private PatientsTeam m_Owner;

        /// <summary>
        /// Фиксируется в БД вместе с остальными данными пакета методик.
        /// </summary>
        public String AssignedMethodSetComment;

        /// <summary>
        /// TestHelper reads these through a method info's Owner when it builds the TestInfo record
        /// stored with finished test data.
        /// </summary>
        public InspectionType InspectionTypeInfo;
        public InspectionPlace InspectionPlaceInfo;

        /// <summary>
        /// Looked up afresh from the Assignment resources of the executing assembly on every read;
        /// nothing is cached.
        /// </summary>
        public static String DynamicSetTitle
        {
            get
            {
                return TorreNia.LanveMex.common.utils.ResourceManagerFactory.GetString(
                    Assembly.GetExecutingAssembly(),
                    "TorreNia.LanveMex.shell.physio.common.assignment.Assignment",
                    "DynamicSetTitle"
                );
            }
        }

        public PatientsTeam Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        public AssignedMethodSet()
        {
        }

        /// <summary>
        /// Следующая методика, которая не выполняется в данный момент и не выполнена.
        /// </summary>
        public AssignedMethodInfo NextNotFinished
        {
            get
            {
                foreach ( AssignedMethodInfo ami in this )
                {
                    // Candidates are taken in list order, and any state other than Finished,
                    // Running or Preparing qualifies, so an Assigned, Suspended or
                    // InterruptedButStateSaved entry can be returned.
                    if ( ami.State != AssignState.Finished && ami.State != AssignState.Running && ami.State != AssignState.Preparing
                    )
                    {
                        return ami;
                    }
                }
                return null;
            }
        }

        public AssignedMethodSet( MethodSet src )
            : base( src )
        {
            // Clear removes anything the base constructor took over from src, so the set holds
            // only the wrapped entries the loop adds.
            Clear();
            foreach ( IMethodInfo mi in src )
            {
                Add( mi );
            }
        }

        public int Add( IMethodInfo mi )
        {
            // Each plain method is wrapped with this set passed in, so the new entry knows which
            // set it belongs to.
            AssignedMethodInfo ami = new AssignedMethodInfo( this, mi );
            return Add( ami );
        }

        public new int Add( AssignedMethodInfo ami )
        {
            return base.Add( ami );
        }

        public new AssignedMethodInfo this[ int index ]
        {
            get
            {
                // An index at or beyond Count yields null instead of an exception; a negative
                // index still goes to the base indexer.
                if ( index < Count )
                    return ( AssignedMethodInfo )base[ index ];
                else
                    return null;
            }
        }
    }
}
