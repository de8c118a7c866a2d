/*
 * Drives artefact marking from a Windows Forms control. It can be switched on and off, carries a
 * title, and raises its begin and end events with itself as the source.
 */
namespace TorreNia.LanveMex.methods.core.test.artefacts
{
    using System;
    using System.Windows.Forms;

    public delegate void ArtefactBeginDelegate(IArtefactController source);
    public delegate void ArtefactEndDelegate(IArtefactController source);

    public interface IArtefactController : IDisposable
    {
        bool IsActive { get; set; }
        Control Control { get; }
        string Title { get; }

        event ArtefactBeginDelegate ArtefactBegin;
        event ArtefactEndDelegate ArtefactEnd;
    }
}
