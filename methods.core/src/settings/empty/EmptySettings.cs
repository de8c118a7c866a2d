namespace TorreNia.LanveMex.methods.core.settings.empty
{
    /// <summary>
    /// Settings of a category the method keeps a place for but has nothing to set in.
    /// </summary>
    public class EmptySettings : BasicSettings
    {
        public EmptySettings() { }

        public EmptySettings(Category category, string method_id) : base(category, method_id) { }

        public override object Clone()
        {
            return new EmptySettings(GetCategory(), GetMethodId());
        }
    }
}
