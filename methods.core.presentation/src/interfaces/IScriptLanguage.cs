/*
 * Names the language a report script is written in, numbered from zero.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    public enum IScriptLanguage { VisualBasicNET = 0, CSharp = 1, Custom = 2 }
}
