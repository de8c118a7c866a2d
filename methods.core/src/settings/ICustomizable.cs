namespace TorreNia.LanveMex.methods.core.settings
{
    /// <summary>
    /// object whose behaviour is controlled by settings
    /// </summary>
    //---------------------------------------------------------------------------
    public interface ICustomizable
    {
        ISettings Get();
        void Set(ISettings settings);
        /// <summary>
        /// Objects report their category through GetCategory, and a pack holds one settings object
        /// per category.
        /// </summary>
        void Set(ISettingsPack pack);
        Category GetCategory();
    }
}
