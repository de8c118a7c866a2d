/*
 * Base artefact marked during a test between two marker ids, with a localised type name read from
 * the artefacts string resources; subclasses override TypeName to return their own resource entry.
 */
using System;
using System.Text;
using System.Resources;

using TorreNia.LanveMex.common.utils;


namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public class Artefact : IArtefact
	{
        /// <summary>
        /// Stores the marker id for the artefact's begin
        /// </summary>
        protected long m_marker_begin_id = -1;
        /// <summary>
        /// Both marker ids start at -1 until set, and the properties add no checks.
        /// </summary>
        public long marker_begin_id
        {        
            get
            {
                return m_marker_begin_id;
            }
            set
            {
                m_marker_begin_id = value;
            }
        }

        /// <summary>
        /// Stores the marker id for the artefact's end
        /// </summary>
        protected long m_marker_end_id = -1;
        public long marker_end_id
        {
            get
            {
                return m_marker_end_id;
            }
            set
            {
                m_marker_end_id = value;
            }
        }

		/// <summary>
		/// Excluded from serialization; TypeName looks up its key through this resource manager.
		/// </summary>
		[NonSerialized]
		protected ResourceManager rm = ResourceManagerFactory.GetInstance("TorreNia.LanveMex.methods.core.test.artefacts.strings", System.Reflection.Assembly.GetExecutingAssembly());

		#region IArtefact interface

		public virtual string TypeName
		{
			get
			{
				return rm.GetString("artefact.generic");
			}
		}

		#endregion
	}
}
