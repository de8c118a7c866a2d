namespace TorreNia.LanveMex.common.export
{
    /// <summary>
    /// This class stores the prefixes to be added to column title and
    /// column name.
    /// </summary>
    public class Prefixes
    {
        public string m_col_name_prefix = string.Empty;
        public string m_col_caption_prefix = string.Empty;
        public string m_col_caption_postfix = string.Empty;
        public Prefixes()
        {
        }

        public Prefixes(string col_name_prefix, string col_caption_prefix, string col_caption_postfix)
        {
            m_col_name_prefix = col_name_prefix;
            m_col_caption_prefix = col_caption_prefix;
            m_col_caption_postfix = col_caption_postfix;
        }

        /// <summary>
        /// The caption postfix is left empty here.
        /// </summary>
        public Prefixes(ExportableAttribute attrib)
        {
            m_col_name_prefix = attrib.NamePrefix;
            m_col_caption_prefix = attrib.TitlePrefix;
        }

        /// <summary>
        /// Only the name prefix is applied to the name, joined with "."; for example prefix "A"
        /// and "col" give "A.col".
        /// </summary>
        public string GetNameWithPrefix(string colname)
        {
            return AppendPrefix(m_col_name_prefix, colname, name_separator);
        }

        public string GetCaptionWithPrefix(string caption)
        {
            // For prefix "P", caption "c" and postfix "Q" the result is "P, c, Q".
            return AppendPrefix(AppendPrefix(m_col_caption_prefix, caption, cap_separator), m_col_caption_postfix, cap_separator);            
        }

        /// <summary>
        /// Empty or null parts are dropped along with their separator. ("P","x") gives "P, x" with
        /// ", ", ("","x") gives "x", and ("P","") gives "P".
        /// </summary>
        private string AppendPrefix(string prefix, string str, string separator)
        {
            string name = string.Empty;
            if (prefix != string.Empty && prefix != null)
            {
                name += prefix;

            }
            if (str != string.Empty && str != null)
            {
                if (name != string.Empty)
                {
                    name += separator;
                    name += str; 
                }
                else
                {
                    name = str;
                }
            }


            return name;
        }


        /// <summary>
        /// Creates a new object holding these prefixes with the given
        /// prefixes appended.
        /// </summary>
        /// <param name="attrib">ExportableAttribute object containing the
        /// prefixes.</param>
        /// <returns>Returns the new Prefixes object.</returns>
        public Prefixes AppendPrefix(ExportableAttribute attrib)
        {
            Prefixes p = new Prefixes();
            p.m_col_name_prefix = AppendPrefix(m_col_name_prefix, attrib.NamePrefix, cap_separator);
            p.m_col_caption_prefix = AppendPrefix(m_col_caption_prefix, attrib.TitlePrefix, name_separator);
            return p;
        }

        private static readonly string name_separator = ".";
        private static readonly string cap_separator = ", ";
    }
}
