/*
 * A disposable screen extension tied to one method by its id.
 */
namespace TorreNia.LanveMex.methods.core.presentation.screen.extensions
{
    using System;

    public interface IExtension : IDisposable
    {
        string MethodId { get; }
    }
}
