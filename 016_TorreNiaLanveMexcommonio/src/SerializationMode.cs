namespace TorreNia.LanveMex.common.io
{
    /// <summary>
    /// Selects the serialization format: Portable or Compact.
    /// </summary>
    public enum SerializationMode
    {
        Portable,
        Compact
    }
}
