using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Интерфейс контента, который должен быть отрисован на кнтрол - стейто-матрица, радар и пр.
    /// (контролу не обязательно быть библиотечным - главное чтобы кто-то держал у себя его ссылку и в момент,
    /// когда будет нужен контрол, вызывал его отрисовку на свободный контрол)
    /// </summary>
    public interface IPaintContent
    {
        /// <summary>
        /// Отрисовать контент на кнтрол
        /// </summary>
        /// <param name="g">Графический контекст</param>
        /// <param name="rect">Область контрола</param>
        void PaintContent(Graphics g, System.Drawing.Rectangle rect);

    }
}
