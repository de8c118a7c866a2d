using System.Drawing;
using System.Drawing.Drawing2D;

using TorreNia.LanveMex.methods.core.presentation.script.controls;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Интерфейс контрола презентации рисунка
    /// </summary>
	public interface IPicture : IVisualElement
	{
        /// <summary>
        /// Изображение
        /// </summary>
        Image Image { get; set; }

        /// <summary>
        /// Масштабируется ли рисунок
        /// </summary>
        PictureSizeMode SizeMode { get; set; }

        /// <summary>
        /// Выравнивание контента в границах контрола
        /// </summary>
        ContentAlignment ImageAlign { get; set; }
        
        /// <summary>
        /// Добавляет границу указанного цвета и ширины.
        /// </summary>
        /// <param name="color">Цвет</param>
        /// <param name="width">Ширина</param>
        void AddBorder(Color color, float width );
        
        /// <summary>
        /// Добавляет границу указанного цвета и ширины.
        /// </summary>
        /// <param name="style">Стиль границы</param>
        /// <param name="color">Цвет</param>
        /// <param name="width">Ширина</param>
        void AddBorder(DashStyle style, Color color, float width );
	}
}
