/*
 * Common base for every element placed on a report page: a title with its own font and height,
 * float position and size, and a name.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интерфейс типа визуального объекта
    [ScriptCommentResource("InterfacesComments")]
    public interface IVisualElement
    {
        string Title        { get; set;}
        System.Drawing.Font TitleFont   { get; set;}

        float TitleHeight   { get; set;}

        float X             { get; set;}
        float Y             { get; set;}
        float Width         { get; set;}
        float Height        { get; set;}

        string Name { get; set; }

   }
}
