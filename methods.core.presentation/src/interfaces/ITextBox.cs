using System.Drawing;	 // Подключаем пространства имен типов, которые нам нужны для реализации этого интерфейса.
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Этот интерфейс будет использоваться как указатель на объект, реализованный в другом месте.
    // через него с объектом будут проводиться все операции с объектом.

    // Интерфейс типа текстового поля

    [ScriptCommentResource("InterfacesComments")]
    public interface ITextBox: IVisualElement
    {
        /// <summary>
        /// Drawn with TextFont and placed by TextAlign within X, Y, Width and Height.
        /// </summary>
        string Text             { get; set;}
        ContentAlignment TextAlign      { get; set;}
        Font TextFont                   { get; set;}
        // Если true, то эта функция будет пытаться уменьшить размер шрифта, если текст не вмещается в параметры элемента.
        bool ReduceFontSizeIfTextDoesNotFit { get; set;}
    }
}
