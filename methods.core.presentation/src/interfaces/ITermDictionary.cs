using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    // Интерфейс объекта "Словарик"
    public interface ITermDictionary: IVisualElement
    {
        // кол-во терминов на страниу
        int Length { get; set; }
        // Термины
        string[] Terms { get; set; }
        // Пояснения
        string[] Explanations { get; set; }

        // шрифты терминов и пояснений
        System.Drawing.Font FontTerm { get; set; }
        /// <summary>
        /// Used for the explanation text. FontTerm applies to the terms. Terms and Explanations are
        /// matched by index.
        /// </summary>
        System.Drawing.Font FontExplanation { get; set; }
    }
}
