namespace TorreNia.LanveMex.methods.core.settings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using log4net;

    /// <summary>
    /// A method's settings, one object per category, in the order they were added. Setting a category to null keeps
    /// its place (the entry enumerates as null) until it is set again or removed.
    /// </summary>
    public class SettingsPack : ISettingsPack
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SettingsPack));

        private List<Category> m_Categories = new List<Category>();
        private List<ISettings> m_Settings = new List<ISettings>();

        public void Add(ISettings settings)
        {
            this[settings.GetCategory()] = settings;
        }

        public void Remove(Category category)
        {
            int i = m_Categories.IndexOf(category);
            if (i >= 0)
            {
                m_Categories.RemoveAt(i);
                m_Settings.RemoveAt(i);
            }
        }

        /// <summary>
        /// Null for a category the pack does not hold.
        /// </summary>
        public ISettings this[Category category]
        {
            get
            {
                int i = m_Categories.IndexOf(category);
                return i < 0 ? null : m_Settings[i];
            }
            set
            {
                int i = m_Categories.IndexOf(category);
                if (i < 0)
                {
                    m_Categories.Add(category);
                    m_Settings.Add(value);
                }
                else
                {
                    m_Settings[i] = value;
                }
            }
        }

        public int Count
        {
            get { return m_Settings.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)m_Settings).GetEnumerator();
        }

        /// <summary>
        /// Each settings object is cloned.
        /// </summary>
        public object Clone()
        {
            SettingsPack copy = new SettingsPack();
            for (int i = 0; i < m_Settings.Count; ++i)
            {
                copy.m_Categories.Add(m_Categories[i]);
                copy.m_Settings.Add(m_Settings[i] == null ? null : (ISettings)m_Settings[i].Clone());
            }
            return copy;
        }

        /// <summary>
        /// Logs an error for each entry that is null or whose settings report another category than their key.
        /// </summary>
        public void AssertValid()
        {
            for (int i = 0; i < m_Settings.Count; ++i)
            {
                if (m_Settings[i] == null)
                    log.ErrorFormat("SettingsPack.AssertValid(): no settings for category {0}.", m_Categories[i]);
                else if (m_Settings[i].GetCategory() != m_Categories[i])
                    log.ErrorFormat("SettingsPack.AssertValid(): settings of category {0} are kept as {1}.", m_Settings[i].GetCategory(), m_Categories[i]);
            }
        }

        /// <summary>
        /// Equal when both hold the same categories with equal settings, in any order.
        /// </summary>
        public override bool Equals(object obj)
        {
            SettingsPack other = obj as SettingsPack;
            if (other == null || other.Count != Count)
                return false;
            for (int i = 0; i < m_Settings.Count; ++i)
            {
                int j = other.m_Categories.IndexOf(m_Categories[i]);
                if (j < 0 || !object.Equals(m_Settings[i], other.m_Settings[j]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (Category c in m_Categories)
                hash ^= c.GetHashCode();
            return hash;
        }
    }
}
