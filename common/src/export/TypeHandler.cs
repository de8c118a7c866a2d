/*
 * Uses reflection to export the members marked with [Exportable] into a DataTable. In format mode
 * it adds one column per leaf member; in data mode it writes the member values into the table's
 * last row. HandleType reads each marked field or property and passes it to HandleExportable,
 * which handles arrays by their element, turns simple types into columns or values, and steps into
 * any other type. Column names are the declaring type's full name, a dot and the member name,
 * adjusted by the Prefixes passed down. Column captions come from cached resource managers, which
 * Dispose releases. The same handler builds the format first and then fills rows.
 */
using System;
using System.Data;
using System.Collections;
using System.Resources;
using System.Reflection;
using log4net;

namespace TorreNia.LanveMex.common.export
{
    public class TypeHandler : IDisposable
    {
        #region Data
        /// <summary>
        /// Maps a resource base name to its ResourceManager; a key present with a null value marks
        /// a resource that was found to be missing, so it is not looked up again.
        /// </summary>
        protected Hashtable m_resoureSet = new Hashtable(64);

        private static readonly ILog log = LogManager.GetLogger(typeof(TypeHandler));
        /// <summary>
        /// Static, so the setting applies to every handler in the process.
        /// </summary>
        static bool m_TreatMissingColumnNameAsError = false;

        /// <summary>
        /// Name given to every table built by GetExportedDataFormat.
        /// </summary>
        public static string ExportTableName = "ExportTable";
        #endregion Data

        #region Public Methods

        public static bool TreatMissingColumnNameAsError
        {
            get { return m_TreatMissingColumnNameAsError; }
            set { m_TreatMissingColumnNameAsError = value; }
        }

        /// <summary>
        /// The table is expected to have come from GetExportedDataFormat for the same type; values
        /// whose column is absent are skipped.
        /// </summary>
        virtual public void GetExportedData(DataTable table, object exportedObject)
        {
            if (table == null) throw new ArgumentNullException("table");
            if (exportedObject == null) throw new ArgumentNullException("exportedObject");

            // The row is added before walking because AddValue always writes into the last row.
            table.Rows.Add(table.NewRow());
            object param = null;
            HandleType(exportedObject.GetType(), table, false, exportedObject, param, new Prefixes());
        }

        /// <summary>
        /// Returns a table with columns but no rows.
        /// </summary>
        virtual public DataTable GetExportedDataFormat(object exportedObject)
        {
            if (exportedObject == null) throw new ArgumentNullException("exportedObject");
            DataTable table = new DataTable(ExportTableName);
            object param = null;
            HandleType(exportedObject.GetType(), table, true, exportedObject, param, new Prefixes());
            return table;
        }

        /// <summary>
        /// Overridable hook for data mode; the default ignores the type and param and writes the
        /// value as it is.
        /// </summary>
        virtual protected void AddValue(string colname, Type t, DataTable table, Object val, Object param, Prefixes prefixes)
        {
            AddValue(table, colname, val, prefixes);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Null values and names without a matching column are skipped; the table must already hold
        /// at least one row.
        /// </summary>
        protected void AddValue(DataTable table, string colname, Object val, Prefixes prefixes)
        {
            string newcolname = prefixes.GetNameWithPrefix(colname);

            if (table != null && val != null)
            {
                if (table.Columns.Contains(newcolname) == true)
                {
                    DataRow row = table.Rows[table.Rows.Count - 1];
                    row[newcolname] = val;
                }
            }
        }

        /// <summary>
        /// Used in format mode. When no caption resource is found, the member name becomes the
        /// caption and a warning is logged, or an exception is thrown if
        /// TreatMissingColumnNameAsError is set.
        /// </summary>
        virtual protected void AddColumn(string name, Type t, Type parent, DataTable table, Object param, Prefixes prefixes)
        {
            string fieldname = parent.FullName + '.' + name;
            string caption = parent != null ? GetCaption(name, parent) : null;
            if (caption == null)
            {
                caption = name;
                log.WarnFormat(global::TorreNia.LanveMex.common.export.strings.MissingMemberTitleExceptionFormat, fieldname);

                if (TreatMissingColumnNameAsError == true)
                    throw new MissingMemberTitleResourceException(fieldname);
            }

            AddColumn(table, fieldname, t, caption, prefixes);
        }

        /// <summary>
        /// Returns true only when a new column was added; a null table or a duplicate name returns
        /// false.
        /// </summary>
        public bool AddColumn(DataTable table, string colname, Type t, string caption, Prefixes prefixes)
        {
            if (table == null)
            {
                return false;
            }
            string newcolname = prefixes.GetNameWithPrefix(colname);
            string newcaption = prefixes.GetCaptionWithPrefix(caption);
            // The first column with a given name wins; a later member that maps to the same
            // prefixed name only produces a warning.
            if (table.Columns.Contains(newcolname) == true)
            {
                log.Warn("Duplicate column " + newcolname);
                return false;
            }
            else
            {
                DataColumn column = new DataColumn(newcolname, t);
                column.Caption = newcaption;
                table.Columns.Add(column);
                return true;
            }
        }

        /// <summary>
        /// Only the element type is described in format mode, and in data mode only the first
        /// element is exported.
        /// </summary>
        private void HandleArray(Type t, Type parent, string name, DataTable table, bool bFormat, Object val, Object param, Prefixes prefixes)
        {
            Type elType = t.GetElementType();
            string newname = string.Empty;
            // An element that maps to a single column takes the member's name, while other elements
            // take the element type's name and are walked through their own members.
            if (IsLeafType(elType))
            {
                newname = name;
            }
            else
            {
                newname = elType.Name;
            }

            // No element value exists in format mode, so the element type alone is walked to
            // create its columns.
            if (bFormat)
            {
                HandleExportable(elType, parent, newname, table, bFormat, null, param, prefixes);
                return;
            }
            if (val == null)
            {
                return;
            }

            // Every dimension must have a length greater than zero, or the method throws, because
            // element [0,...,0] is read.
            Array arrval = (Array)val;

            // check whether array is empty
            for (int k = 0; k < arrval.Rank; k++)
            {
                if (arrval.GetLength(k) == 0)
                    throw new Exception("If a member that is an array is marked with [Exportable] attribute, it must be non-empty (System.Array.GetLength(k) must return non-zero for any k in [0, System.Array.Rank-1])");
            }

            // All indexes start at zero, so for an int[,] member only element [0,0] is exported.
            long[] index = new long[arrval.Rank];
            for (int i = 0; i < arrval.Rank; i++)
            {
                index[i] = 0;
            }

            Object elval = arrval.GetValue(index);
            HandleExportable(elType, parent, newname, table, bFormat, elval, param, prefixes);
        }

        /// <summary>
        /// Nullable types are unwrapped first, so int? counts as a leaf just as int does.
        /// </summary>
        private static bool IsLeafType(Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            return u.IsPrimitive || u.IsEnum || u.Equals(typeof(decimal)) || u.Equals(typeof(Guid))
                || u.Equals(typeof(string)) || u.Equals(typeof(System.TimeSpan)) || u.Equals(typeof(System.DateTime));
        }

        /// <summary>
        /// Arrays recurse on their element, while primitives, enums, decimal, Guid, string, TimeSpan,
        /// DateTime and their nullable forms become columns or values. Every other type recurses
        /// into its own members.
        /// </summary>
        public void HandleExportable(Type t, Type parent, string name, DataTable table, bool bFormat, Object val, Object param, Prefixes prefixes)
        {
            if (t.IsArray == true && t.HasElementType == true)
            {
                HandleArray(t, parent, name, table, bFormat, val, param, prefixes);
            }
            else if (IsLeafType(t))
            {
                if (bFormat == true)
                {
                    // The column type is the underlying type, because DataColumn does not accept
                    // Nullable<T>.
                    this.AddColumn(name, Nullable.GetUnderlyingType(t) ?? t, parent, table, param, prefixes);
                }
                else
                {
                    // Built the same way as the column name in AddColumn, so the value lands in
                    // the column that format mode created.
                    string fieldname = parent.FullName + '.' + name;
                    this.AddValue(fieldname, t, table, val, param, prefixes);
                }
            }
            else
            {
                HandleType(t, table, bFormat, val, param, prefixes);
            }
        }

        /// <summary>
        /// With a null obj every member value stays null, which format mode does not need and data
        /// mode skips in AddValue.
        /// </summary>
        public void HandleType(Type type, DataTable table, bool bFormat, Object obj, Object param, Prefixes prefixes)
        {
            if (type == null) throw new ArgumentNullException("type");

            // Public and non-public instance members are both searched, so private fields marked
            // [Exportable] are exported too.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic;
            MemberInfo[] memberlist = type.GetMembers(flag);
            if (memberlist == null || memberlist.Length == 0)
            {
                return;
            }

            for (int i = 0; i < memberlist.Length; i++)
            {
                // Attributes are looked up with inheritance, and only the first one found is used.
                object[] attr = memberlist[i].GetCustomAttributes(typeof(ExportableAttribute), true);
                if (attr != null && attr.Length != 0)
                {
                    ExportableAttribute exportableAttr = (ExportableAttribute)attr[0];

                    Type memtype = null;
                    Object memberValue = null;
                    switch (memberlist[i].MemberType)
                    {
                        case MemberTypes.Field:
                            FieldInfo fieldinfo = (FieldInfo)memberlist[i];
                            memtype = fieldinfo.FieldType;
                            if (obj != null)
                            {
                                memberValue = fieldinfo.GetValue(obj);
                            }
                            break;
                        case MemberTypes.Property:
                            PropertyInfo prop = (PropertyInfo)memberlist[i];
                            memtype = prop.PropertyType;
                            if (obj != null)
                            {
                                memberValue = prop.GetValue(obj, null);
                            }
                            break;
                        default:
                            continue;
                    }

                    // The member's attribute is added to the prefixes before descending, so nested
                    // members carry the prefixes of every level above them.
                    HandleExportable(memtype, type, memberlist[i].Name, table, bFormat,
                        memberValue, param, prefixes.AppendPrefix(exportableAttr));
                }
            }
        }

        private void FreeResources()
        {
            foreach (DictionaryEntry entry in m_resoureSet)
            {
                ResourceManager rman = entry.Value as ResourceManager;
                if (rman != null)
                {
                    rman.ReleaseAllResources();
                }
            }
            m_resoureSet.Clear();
        }

        /// <summary>
        /// A resource manager is created once per base name and kept. A missing manifest marks the
        /// base as absent, and any other failure returns a null caption.
        /// </summary>
        private string GetResourceString(string resource, string key, System.Reflection.Assembly assembly)
        {
            string caption = null;
            ResourceManager rman = (ResourceManager)m_resoureSet[resource];
            if (rman == null)
            {
                // A null value stored under a key that is present means the resource is already
                // known to be missing.
                if (m_resoureSet.Contains(resource))
                {
                    return caption;
                }
                else
                {
                    rman = new ResourceManager(resource, assembly);
                    m_resoureSet[resource] = rman;
                }
            }

            try
            {
                caption = rman.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
                m_resoureSet[resource] = null;
            }
            catch (Exception)
            {
            }
            return caption;
        }

        /// <summary>
        /// Returns the first field or property with that name, or null if none matches or the
        /// lookup throws.
        /// </summary>
        private MemberInfo GetMemberInfo(string name, Type parent)
        {
            MemberInfo[] ret = null;
            try
            {
                ret = parent.GetMember(name,
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.GetField |
                    System.Reflection.BindingFlags.GetProperty);
            }
            catch (Exception)
            {
            }
            if (ret == null || ret.Length == 0)
            {
                return null;
            }
            return ret[0];
        }

        /// <summary>
        /// The lookup uses the type that declares the member, so an inherited member finds its
        /// caption in its base class's namespace.
        /// </summary>
        public string GetCaption(string name, Type parent)
        {
            MemberInfo memberInfo = GetMemberInfo(name, parent);
            if (memberInfo == null)
            {
                return null;
            }

            Type declType = memberInfo.DeclaringType;
            string declFullName = declType.FullName;

            // For a member Speed declared on Lab.Units.Motor, the base name is "Lab.Units.export"
            // and the key is "Lab.Units.Motor.Speed".
            string resourceBaseName =
                declFullName.Substring(0, declFullName.LastIndexOf('.'))
                + "." + "export";

            string key = declFullName + '.' + name;

            return GetResourceString(resourceBaseName, key, declType.Assembly);
        }
        
        #endregion Protected Methods

        #region IDisposable Members

        /// <summary>
        /// Releases every cached resource manager and empties the cache, so later caption lookups
        /// load them again.
        /// </summary>
        public void Dispose()
        {
            FreeResources();
        }

        #endregion
    }
}
