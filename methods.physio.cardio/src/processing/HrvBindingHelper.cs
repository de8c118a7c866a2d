/*
 * Resolves assembly and type names for the IBindingHelper used in deserialization. The name
 * "cardio.home" is mapped to the executing assembly, and the full name of TestSettings_Home is
 * mapped to TestSettings, so such data loads as TestSettings. TestDurationLimitType, Reaction and
 * this namespace's Stimulus resolve to themselves. Any other name yields null.
 */
using System;
using System.Reflection;

using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.methods.physio.cardio.test;

using type = System.Type;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
    internal class HrvBindingHelper : IBindingHelper
    {
        public Assembly ResolveAssembly(string name)
        {
            // Exact, case-sensitive match; every other assembly name gives null.
            if (name == "cardio.home")
                return Assembly.GetExecutingAssembly();

            return null;
        }

        public type ResolveType(string typename)
        {
            type old_type = typeof(TestSettings_Home);
            type new_type = typeof(TestSettings);

            // Names are compared by exact FullName, so nested types must use the runtime form with
            // '+'.
            if (old_type.FullName == typename)
                return new_type;

            type kind_of_duration_limit = typeof(TestSettings.TestDurationLimitType);

            if (kind_of_duration_limit.FullName==typename)
                return kind_of_duration_limit ;
            
            
                type type_of_reaction  = typeof(Reaction);
            
                if ( type_of_reaction .FullName == typename)
                    return type_of_reaction;
            
                type type_of_stimulus = typeof(Stimulus);
            
                if ( type_of_stimulus .FullName == typename)
                    return type_of_stimulus;
            
            
                

            return null;
        }
    }
}
