namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Колонка таблицы
    /// </summary>
    public interface ICol
    {
        /// <summary>
        /// Ширина колонки
        /// </summary>
        float Width { get; set; }

        /// <summary>
        /// Делает колонку колонкой-заголовком
        /// </summary>
        void MakeHeaderStyle();
    }
}
