namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Windows.Forms;
    using TorreNia.LanveMex.methods.core.test;

    /// <summary>
    /// Data block, describing non-device, general test settings
    /// (received from UI before the test, provided to the processor
    /// after the test). Should provide several UI editing pages,
    /// that are simply embedded into the form.
    /// </summary>
    /// <remarks>
    /// NOTE: ISettings moving to ISimpleMethodDataProcessor causes all tests
    /// to lose their processing settings, so they have to be reinitialized. 
    /// Note also, that reportable settings reside in Processing package, 
    /// which is not marked with ProcessingSettings attribute, and thus 
    /// its specific reportable settings are just not accessible in report.
    /// (e.g. GPS)
    /// </remarks>
    //---------------------------------------------------------------------------
    public enum UILevel
    {
        /// <summary>
        /// Passed to ISettings.CreateUI to pick the editor level.
        /// </summary>
        Default,
        Expert,
        Normal = Default
    }

    //---------------------------------------------------------------------------
    [Flags]
    public enum Category
    {
        /// <summary>
        /// Values are powers of two so several categories fit in one value, e.g. Test | Device = 3;
        /// None has no bits set.
        /// </summary>
        None                =    0,
        Test                =    1,
        Device              =    2,
        ExtraLoad           =    4,
        Processing          =    8,
        Presentation        =   16,
        Report              =   32,
        Medital             =   64,
        Home                =  128,
        // Names the callers use for the test settings and the processing settings.
        Basic               = Test,
        Runtime             = Test,
        System              = Test,
        TestSettings        = Test,
        ExaminationSettings = Test,
        ProcessingSettings  = Processing
    }
    
    //---------------------------------------------------------------------------
    public interface ISettingsUI
	{
        /// <summary>
        /// A settings editor: SetPreferences loads settings into it and GetPreferences reads them
        /// back.
        /// </summary>
        Control GetTabPage();

        void SetPreferences(ISettings sourcePreferences);
        
        ISettings GetPreferences();

        void Reset();

        void Default();

        bool IsModified();

		Category GetCategory();
    }


    //---------------------------------------------------------------------------
    public interface ISettings: ICloneable
    {
        /// <summary>
        /// CopyFrom takes any ISettings; implementations cast it to their own type as needed.
        /// </summary>
        void Default();
        void CopyFrom(ISettings src);
        ISettingsUI CreateUI(UILevel uiLevel);
        /// <summary>
        /// Category and method id identify a settings object; a pack keeps one per category.
        /// </summary>
        Category GetCategory();
		string GetMethodId();
    }

    // Data Exchange delegate
    //---------------------------------------------------------------------------
    public delegate void DataExchangeDelegate(DataExchangeContext dx, ISettings data);

}
