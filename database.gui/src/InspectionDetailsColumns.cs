using System;

namespace TorreNia.LanveMex.database.gui
{
    /// <summary>
    /// Enumerator for referring to all the values from the Columns combobox
    /// </summary>
    [Flags]
    public enum InspectionDetailsColumns : int
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// StartDateTime.
        /// </summary>
        StartDateTime = 1,
        /// <summary>
        /// FinishDateTime.
        /// </summary>
        FinishDateTime = 2,
        /// <summary>
        /// Method.
        /// </summary>
        Method = 4,
    }
}
