/*
 * A cloneable, enumerable collection of settings, indexed and removed by Category.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Collections;

    /// <summary>
    /// set of settings, one per category
    /// </summary>
    //---------------------------------------------------------------------------
    public interface ISettingsPack : ICloneable, IEnumerable
    {
        void Add(ISettings settings);
        void Remove(Category category);
        /// <summary>
        /// Category aliases share values, so ProcessingSettings reaches the same slot as
        /// Processing.
        /// </summary>
        ISettings this[Category category] { get; set; }
        int Count { get; }
    }
}
