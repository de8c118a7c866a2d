/*
 * Declares an empty internal class with no members.
 */
namespace TorreNia.LanveMex.common.export
{
    class ExportableAttributeTestUtil
    {
    }
}
