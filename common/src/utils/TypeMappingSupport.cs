/*
 * Keeps a two-way mapping between values of two types in a pair of dictionaries filled together,
 * so each pair can be looked up from either side. A value with no mapping converts to the entry of
 * the first key the dictionary enumerates instead of raising an error.
 */
using System;
using System.Collections.Generic;


namespace TorreNia.LanveMex.common.utils
{
    /// <summary>
    /// Collects a one-to-one mapping of source and target type instances.
    /// Supports enum types by default
    /// </summary>
    internal class TypeMappingSupport<SourceType,TargetType>
    {
        public TargetType Convert(SourceType val)
        {
            if (m_ForwardMap.ContainsKey(val))
                return m_ForwardMap[val];

            // Fallback is the value of the first enumerated key; with an empty map the lookup with
            // the default key throws.
            Dictionary<SourceType, TargetType>.KeyCollection.Enumerator enm = m_ForwardMap.Keys.GetEnumerator();
            enm.MoveNext();
            return m_ForwardMap[enm.Current];
        }

        public SourceType Convert(TargetType val)
        {
            if (m_ReverseMap.ContainsKey(val))
                return m_ReverseMap[val];

            Dictionary<TargetType, SourceType>.KeyCollection.Enumerator enm = m_ReverseMap.Keys.GetEnumerator();
            enm.MoveNext();
            return m_ReverseMap[enm.Current];
        }

        private Dictionary<SourceType, TargetType> m_ForwardMap =
            new Dictionary<SourceType, TargetType>();

        private Dictionary<TargetType, SourceType> m_ReverseMap =
            new Dictionary<TargetType, SourceType>();

        public TypeMappingSupport(SourceType[] source_array, TargetType[] target_array)
        {
            // Unequal lengths throw before anything is added.
            if (source_array.Length != target_array.Length) 
            {
                throw new ArgumentException("Sizes of argument arrays must be the same.");
            }
            
            for (int i = 0; i < source_array.Length; i++)
            {
                Add(source_array[i], target_array[i]);
            }
        }

        public void Add(SourceType src_val, TargetType target_val)
        {
            // A duplicate source or target throws ArgumentException; a duplicate target is found
            // only after its forward entry has been added.
            m_ForwardMap.Add(src_val, target_val);
            m_ReverseMap.Add(target_val, src_val);
        }
        
    }

}
