/*
 * Exception that carries the kinds of physiological data a caller needed but could not get, as an
 * array of compatible_channels entries that each hold an array of physio data type names. Both
 * arrays are kept by reference exactly as passed to the constructors and exposed through read-only
 * properties; no message is set, so Exception's default message applies.
 */
using System;

namespace TorreNia.LanveMex.methods.core
{
    public class RequiredPhysioDataNotAvailable : Exception
    {
        private compatible_channels[] m_RequiredCompatibleDataTypes = new compatible_channels[]{};

        public RequiredPhysioDataNotAvailable(compatible_channels[] required_compatible_data_types)
        {
            m_RequiredCompatibleDataTypes = required_compatible_data_types;
        }

        public class compatible_channels
        {
            private string[] m_PhysioDataTypes = new string[]{};

            public compatible_channels(string[] physio_data_types)
            {
                m_PhysioDataTypes = physio_data_types;
            }

            public string[] PhysioDataTypes
            {
                get
                {
                    return this.m_PhysioDataTypes;
                }
            }
        }

        public compatible_channels[] RequiredCompatibleDataTypes
        {
            get
            {
                return this.m_RequiredCompatibleDataTypes;
            }
        }
    }
}
