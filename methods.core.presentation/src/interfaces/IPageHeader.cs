namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Часть отчета (колонтитул сверху)
    /// </summary>
    public interface IPageHeader: IVisualElement
    {

        /// <summary>
        /// Добавляет визуальный элемент в шапку документа
        /// </summary>
        void AddElement(IVisualElement element);
    }
}
