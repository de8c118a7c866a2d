using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Общие настройки оформления
    /// </summary>
    public interface IGlobalSettings
    {
        /// <summary>
        /// Шрифт заголовков
        /// </summary>
        Font TitleFont { get; set; }

        /// <summary>
        /// Обычный шрифт
        /// </summary>
        Font NormalFont { get; set; }

        /// <summary>
        /// Цвет текста
        /// </summary>
        Color TextColor { get; set; }

        /// <summary>
        /// Цвет фона
        /// </summary>
        Color BackgroundColor { get; set; }

        /// <summary>
        /// Формат чисел с плавающей точкой
        /// </summary>
        string FloatingPointFormatString { get; set; }
    }
}
