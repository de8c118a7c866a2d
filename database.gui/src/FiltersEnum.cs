using System;

namespace TorreNia.LanveMex.database.gui
{
    /// <summary>
    /// Filters.
    /// </summary>
    [Flags]
    public enum FiltersEnum
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Patients.
        /// </summary>
        Patients = 1,
        /// <summary>
        /// Departments.
        /// </summary>
        Departments = 2,
        /// <summary>
        /// Methods.
        /// </summary>
        Methods = 4,
        /// <summary>
        /// Dates.
        /// </summary>
        Dates = 8,
        /// <summary>
        /// All.
        /// </summary>
        All = Patients | Departments | Methods | Dates,
    }
}
