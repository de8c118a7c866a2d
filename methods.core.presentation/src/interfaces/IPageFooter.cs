namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Часть отчета (колонтитул снизу)
    /// </summary>
    public interface IPageFooter: IVisualElement
    {

        /// <summary>
        /// Добавляет визуальный элемент в подвал документа
        /// </summary>
        void AddElement(IVisualElement element);



    }
}
