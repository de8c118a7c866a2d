/*
 * Abstract base for one node of a configuration tree. Subclasses provide the node's name, child
 * lookup and creation, raw string storage and object persistence. This class adds typed setters
 * and getters on top of that string storage. Numbers and booleans are formatted and parsed under
 * the culture created from an empty name, which is the invariant culture. Dates use one fixed
 * pattern. Path is built by following parent links up to the root, and Save is passed to the
 * storage object given at construction.
 */
using System;
using System.Collections;
using System.IO;
using log4net;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.common.config
{
    public abstract class Node : INode
    {
        /// <summary>
        /// Returned by Parent unless a subclass overrides it; null marks the root, where the loop
        /// in Path stops.
        /// </summary>
        protected INode m_Parent;
        /// <summary>
        /// May be null, in which case Save does nothing.
        /// </summary>
        protected IConfiguratorStorage m_Storage;
        private static readonly ILog log = LogManager.GetLogger(typeof(Node));
        /// <summary>
        /// Used both to write and to parse dates, always inside an invariant-culture block, so the
        /// '/' and ':' in the pattern come out as those literal characters; changing it makes dates
        /// stored under the old pattern fall back to the caller's default.
        /// </summary>
        static private readonly string dateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        public Node(INode parent, IConfiguratorStorage storage)
        {
            m_Parent = parent;
            m_Storage = storage;
        }
        #region INode methods

        virtual public INode Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Each ancestor's name is put in front with a backslash, so for a root "A" with child "B"
        /// and grandchild "C", the grandchild gets "A\B\C" and the root gets just "A".
        /// </summary>
        public string Path
        {
            get
            {
                INode parent = Parent;
                string ret = string.Empty;
                for (; parent != null; parent = parent.Parent)
                {
                    ret = parent.Name + "\\" + ret;
                }
                return ret + Name;
            }

        }

        #endregion INode methods

        #region AbstractComponent methods
        virtual public void Clear()
        {
        }

        virtual public void Save()
        {
            if (m_Storage != null)
            {
                m_Storage.Save();
            }
        }

        virtual public void Dispose()
        {
        }

        abstract public string Name
        {
            get;
        }
        #endregion AbstractComponent methods

        #region System.Object methods
        /// <summary>
        /// Falls back to the runtime type name when a subclass has no name to report.
        /// </summary>
        public override string ToString()
        {
            string name = Name;
            if (name == null)
            {
                return base.ToString();
            }
            else
            {
                return name;
            }
        }
        #endregion System.Object methods
 
        #region SetValue methods of unified storage interface
        abstract public INode GetChildNoCreate(string name);

        abstract public INode MakeChild(string name);

        abstract public void Remove(string name);

        /// <summary>
        /// Returns the stored text for a value; the typed getters below treat a null result as a
        /// missing value.
        /// </summary>
        abstract public string GetValue(string name);

        /// <summary>
        /// Formatting runs under the invariant culture so the stored text is independent of the
        /// user's regional settings and matches what the parsing getters expect; the long, bool,
        /// double and DateTime overloads follow the same pattern.
        /// </summary>
        public void SetValue(string name, int value)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                SetValue(name, value.ToString());
            }
        }
        public void SetValue(string name, long value)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                SetValue(name, value.ToString());
            }
        }
        public void SetValue(string name, bool value)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                SetValue(name, value.ToString());
            }
        }
        /// <summary>
        /// The float is widened to double and stored through the double overload, so the text is
        /// the double rendering of the widened value and may show more digits than the float
        /// literal had.
        /// </summary>
        public void SetValue(string name, float value)
        {
            double d = (double)value;
            SetValue(name, d);
        }
        public void SetValue(string name, double value)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                SetValue(name, value.ToString());
            }
        }
        public void SetValue(string name, DateTime value)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                SetValue(name, value.ToString(dateTimeFormat));
            }
        }

        #endregion SetValue methods of unified storage interface

        #region GetValue methods of unified storage interface
        /// <summary>
        /// Reads through the string overload with an empty default, so a missing value and an empty
        /// value both keep defaultValue; malformed or overflowing text is logged and also yields
        /// defaultValue.
        /// </summary>
        virtual public long GetValue(string name, long defaultValue)
        {
            long value = defaultValue;
            try
            {
                string sValue = GetValue(name, string.Empty);
                if (sValue != null && sValue.Length > 0)
                {
                    using (new ThreadCultureChanger(string.Empty))
                    {
                        value = long.Parse(sValue);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            return value;
        }
        /// <summary>
        /// A stored value is returned as is, even when it is empty; only a null result falls back
        /// to the default.
        /// </summary>
        virtual public string GetValue(string name, string _default)
        {
            string value = GetValue(name);
            if (value != null)
                return value.ToString();
            else
                return _default;
        }

        /// <summary>
        /// Unlike the long overload, an empty or malformed value and an overflow fall back to the
        /// default without logging.
        /// </summary>
        virtual public int GetValue(string name, int _default)
        {
            int ret = _default;
            string val = GetValue(name);
            if (val != null)
            {
                try
                {
                    using (new ThreadCultureChanger(string.Empty))
                    {
                        ret = int.Parse(val);
                    }
                }
                catch
                {
                    ret = _default;
                }
            }
            return ret;
        }
        public float GetValue(string name, float _default)
        {
            return (float)this.GetValue(name, (double)_default);
        }
        /// <summary>
        /// Any stored text other than "true", "yes" or "on" in any letter case, including an empty
        /// string, returns false rather than the default.
        /// </summary>
        virtual public bool GetValue(string name, bool _default)
        {
            string val = GetValue(name);
            if (val == null)
            {
                return _default;
            }
            else
            {
                return string.Compare("true", val, true) == 0
                    || string.Compare("yes", val, true) == 0
                    || 0 == string.Compare("on", val, true);

            }
        }
        /// <summary>
        /// Missing or empty text gives DefaultValue, but malformed text is not caught here, and the
        /// FormatException reaches the caller.
        /// </summary>
        public double GetValue(string name, double DefaultValue)
        {
            string str_val = this.GetValue(name);
            if (str_val == null || String.Empty == str_val)
            {
                return DefaultValue;
            }
            using (new ThreadCultureChanger(string.Empty))
            {
                return double.Parse(str_val);
            }
        }
        /// <summary>
        /// A missing value becomes the empty string, so ParseExact fails and DefaultValue is
        /// returned; text in any layout other than dateTimeFormat does the same.
        /// </summary>
        public DateTime GetValue(string name, DateTime DefaultValue)
        {
            using (new ThreadCultureChanger(string.Empty))
            {
                string str_val = GetValue(name, string.Empty);
                try
                {
                    DateTime retVal = DateTime.ParseExact(str_val, dateTimeFormat, null);
                    return retVal;
                }
                catch
                {
                    return DefaultValue;
                }
            }
        }

        #endregion GetValue methods of unified storage interface
    
        
        abstract public System.Collections.IEnumerator GetEnumerator();

        abstract public void SaveObject(string name, object value);

        abstract public object LoadObject(string name, object default_value);

        /// <summary>
        /// Every typed setter ends in this method, so the subclass alone decides where and how the
        /// text is kept.
        /// </summary>
        abstract public void SetValue(string name, string value);
    }

    class ConfiguratorStorageRegistry : IConfiguratorStorage
    {
        #region IConfiguratorStorage Members

        public INode RootNode
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void Save()
        {
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
