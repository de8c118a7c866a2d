namespace TorreNia.LanveMex.common.io
{
    /// <summary>
    /// Selects the serialization format. CF streams write Compact as Compact and every other mode as SmallSize.
    /// </summary>
    public enum SerializationMode
    {
        Portable,
        Compact,
        Default,
        Binary,
        SmallSize
    }
}
