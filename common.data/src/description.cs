/*
 * Looks up localized descriptions in the TorreNia.LanveMex.common.data.Data resources of this
 * assembly. For enum values the key is the enum type name, a dot and the member name.
 */
using System;
using System.Text;

namespace TorreNia.LanveMex.common.data
{
    /// <summary>
    /// Retrieves an enum description
    /// </summary>
    public class EnumDescription
    {
        /// <summary>
        /// Checks the argument, finds the enum field whose name equals the value's ToString text,
        /// and hands it to the two-argument overload. DocumentType.passport, for example, leads to
        /// the key DocumentType.passport.
        /// </summary>
        public static string GetDesctiption(object enumInstance)
        {
            if (enumInstance == null)
                throw new ArgumentNullException(common.verification.StringsVerifier.ExceptionComment("enumInstance"));

            Type enumType = enumInstance.GetType();

            if (!enumType.IsEnum)
                throw new ArgumentException(enumInstance.ToString() + common.verification.StringsVerifier.ExceptionComment(" is not enumeration type."));

            string enumName = enumInstance.ToString();

            System.Reflection.FieldInfo[] fields = enumType.GetFields();

            foreach (System.Reflection.FieldInfo field in fields)
            {
                if (field.Name.CompareTo(enumName) == 0)
                {
                    return GetDesctiption(enumType, field);
                }
            }
            // Reached when no field name matches the text, such as for an integer with no named
            // member, whose ToString gives its digits.
            return null;
        }

        public static string GetDesctiption(Type enumType, System.Reflection.FieldInfo field)
        {
            string resourceID = enumType.Name + '.' + field.Name;
            return common.utils.ResourceManagerFactory.GetString(System.Reflection.Assembly.GetExecutingAssembly(), 
                "TorreNia.LanveMex.common.data.Data", resourceID);
        }

        public static string GetDesctiption(string name)
        {
            // Uses name itself as the resource key, with no enum type prefix.
            return common.utils.ResourceManagerFactory.GetString(System.Reflection.Assembly.GetExecutingAssembly(), 
                "TorreNia.LanveMex.common.data.Data", name);
        }
    }
}
