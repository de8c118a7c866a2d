/*
 * Exposes extra database values, looked up by field name.
 */
namespace TorreNia.LanveMex.methods.core
{
    //---------------------------------------------------------------------------
    public interface IExtraDatabaseFields
    {
        object this[string field_name] { get; }
    }
}
