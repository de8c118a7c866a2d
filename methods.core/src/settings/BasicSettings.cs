namespace TorreNia.LanveMex.methods.core.settings
{
    using System;

    /// <summary>
    /// Base of a method's settings of one category. The settings managers store derived objects as XML
    /// (public fields, parameterless constructor) and inside PDS2 containers; the category and method id are
    /// given by the derived constructor and not written to XML.
    /// </summary>
    public abstract class BasicSettings : ISettings
    {
        private Category m_Category = Category.None;
        private string m_MethodId = string.Empty;

        public BasicSettings() { }

        public BasicSettings(Category category, string method_id)
        {
            m_Category = category;
            m_MethodId = method_id;
        }

        public Category GetCategory()
        {
            return m_Category;
        }

        public string GetMethodId()
        {
            return m_MethodId;
        }

        /// <summary>
        /// The base holds nothing to copy: category and method id belong to the object.
        /// </summary>
        public virtual void CopyFrom(ISettings source) { }

        public abstract object Clone();

        public virtual void Default() { }

        /// <summary>
        /// No editor unless a derived class gives one.
        /// </summary>
        public virtual ISettingsUI CreateUI(UILevel uiLevel)
        {
            return null;
        }

        public override bool Equals(object obj)
        {
            BasicSettings other = obj as BasicSettings;
            return other != null && other.GetType() == GetType() && other.m_Category == m_Category && other.m_MethodId == m_MethodId;
        }

        public override int GetHashCode()
        {
            return m_Category.GetHashCode() ^ (m_MethodId == null ? 0 : m_MethodId.GetHashCode());
        }
    }
}
