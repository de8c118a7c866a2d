/*
 * Finds the description text for a member of a script-exposed type. If the type carries
 * ScriptCommentResourceAttribute, a resource string is looked up in the type's assembly, keyed by
 * type and member name or, for methods, by a mapped id. If that yields nothing, the first
 * ScriptCommentAttribute on the member supplies the text; otherwise an empty string is returned.
 * ScriptHiddenMemberAttribute is a marker attribute with no data.
 */
using System;
using System.Reflection;
using TorreNia.LanveMex.script.engine;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.script
{
  public static class ScriptCommentHelper
  {
    public static string GetComment(Type type, MemberInfo member)
    {
      object[] attributes = type.GetCustomAttributes(typeof(ScriptCommentResourceAttribute), false);
      
      if (attributes.Length > 0 && attributes[0] is ScriptCommentResourceAttribute)
      {
        ScriptCommentResourceAttribute resourceInfo = (ScriptCommentResourceAttribute) attributes[0];
        // Example: type Foo.Bar whose resource name is Texts uses resource Foo.Texts, and member
        // Run is looked up under key Bar.Run.
        string resourceName = type.Namespace + "." + resourceInfo.ScriptCommentResourceName;

        string resourceItemKey = member.Name;
        // Only methods can remap their key through ScriptCommentResourceItemIdAttribute; all other
        // members use their own name.
        if (member is MethodInfo)
        {
          object[] mappings = member.GetCustomAttributes(typeof(ScriptCommentResourceItemIdAttribute), false);

          if(mappings.Length > 0)
          {
            resourceItemKey = (((ScriptCommentResourceItemIdAttribute) mappings[0]).ResourceItemId);
          }
        }
        
        string comment = ResourceManagerFactory.GetString(type.Assembly, resourceName, type.Name + "." + resourceItemKey);
        // A null or empty resource entry falls through to the attribute lookup below instead of
        // being returned.
        if (null != comment && String.Empty != comment)
        {
           return comment;
        }
      }

      attributes = member.GetCustomAttributes(typeof(ScriptCommentAttribute), false);

      if (attributes != null)
      {
        foreach (object attr in attributes)
        {
          ScriptCommentAttribute propComment = attr as ScriptCommentAttribute;
          if (null != propComment)
          {
            // The first ScriptCommentAttribute found decides, and it takes its text using the
            // given type's assembly.
            return (propComment.GetComment(type.Assembly));
          }
        }
      }

      return String.Empty;
    }
  }

  [AttributeUsage(AttributeTargets.All)]
  public class ScriptHiddenMemberAttribute : Attribute
  {
    public ScriptHiddenMemberAttribute() : base() { }
  }
}
