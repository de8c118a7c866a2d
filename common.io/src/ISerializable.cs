namespace TorreNia.LanveMex.common.io
{
    /// <summary>
    /// Marks a class written through the object streams (see IExternalizable).
    /// </summary>
    public interface ISerializable : TorreNia.LanveMex.common.serialization.interfaces.ISerializable
    {
    }
}
