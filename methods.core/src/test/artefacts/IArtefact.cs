/*
 * Marks an artefact span by its begin and end marker ids and names its type.
 */
namespace TorreNia.LanveMex.methods.core.test.artefacts
{
    using System.Windows.Forms;

    public interface IArtefact
    {
        long marker_begin_id { get; set; }
        long marker_end_id { get; set; }
        string TypeName { get; }
    }
}
