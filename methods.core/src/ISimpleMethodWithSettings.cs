/*
 * Pairs a method id with its settings pack, the form in which IMethodInfo lists the submethods of
 * a complex method.
 */
namespace TorreNia.LanveMex.methods.core
{
   using System;

   using TorreNia.LanveMex.methods.core.settings;

   //---------------------------------------------------------------------------
   public interface ISimpleMethodWithSettings: ICloneable
   {
      string method_id        { get; }
      ISettingsPack settings { get; }
   }

}
