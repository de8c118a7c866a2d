/*
 * Exception whose message is the resource format strings.MissingMemberTitleExceptionFormat filled
 * with a fully qualified member name, either built from a MemberInfo or passed in ready-made.
 */
using System;

namespace TorreNia.LanveMex.common.export
{
    public class MissingMemberTitleResourceException : Exception
    {
        /// <summary>
        /// The name is the declaring type's full name, a dot and the member name, as in
        /// "Ns.Report.Title".
        /// </summary>
        public MissingMemberTitleResourceException(System.Reflection.MemberInfo member) : base(
            String.Format(
                strings.MissingMemberTitleExceptionFormat,
                String.Concat(member.DeclaringType.FullName,".",member.Name)
                         )
            )
        {
        }

        public MissingMemberTitleResourceException(string fully_qualified_member_name) : base(
            String.Format(
                strings.MissingMemberTitleExceptionFormat,
                fully_qualified_member_name
                         )
            )
        {
        }
    }
}
