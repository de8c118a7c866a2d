/*
 * Describes a cloneable printer choice: a system name, a display name and a default-printer flag.
 */
namespace TorreNia.LanveMex.methods.core
{
    using System;

    //---------------------------------------------------------------------------
    public interface IPrinterInfo : ICloneable
    {
        string          SystemName      { get; set; }
        string          FriendlyName    { get; set; }
        bool            IsDefaultPrinter    { get; set; }
    }
}
