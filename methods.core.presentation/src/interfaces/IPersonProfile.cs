using System.Drawing;

using TorreNia.LanveMex.methods.core.presentation.script.controls;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
    /// <summary>
    /// Интерфейс класса построения профиля человека
    /// </summary>
    public interface IPersonProfile : IVisualElement
    {
        /// <summary>
        /// Чертеж выводимого профиля
        /// </summary>
        ProfileGraph Graph { get; set; }
        /// <summary>
        /// Текст на левой панели
        /// </summary>
        string LeftText { get; set; }
        /// <summary>
        /// Выводить ли левую панель
        /// </summary>
        bool LeftVisible { get; set; }
        /// <summary>
        /// Шрифт текста левой панели
        /// </summary>
        Font LeftFont { get; set; }
        /// <summary>
        /// Ширина левой панели
        /// </summary>
        float LeftWidth { get; set; }
        /// <summary>
        /// Цвет текста левой панели
        /// </summary>
        Color LeftForeColor { get; set; }

        /// <summary>
        /// Текст на правой панели  
        /// </summary>
        string RightText { get; set; }
        /// <summary>
        /// Выводить ли правую панель
        /// </summary>
        bool RightVisible { get; set; }
        /// <summary>
        /// Шрифт текста правой панели
        /// </summary>
        Font RightFont { get; set; }
        /// <summary>
        /// Ширина правой панели
        /// </summary>
        float RightWidth { get; set; }
        /// <summary>
        /// Цвет текста правой панели
        /// </summary>
        Color RightForeColor { get; set; }

        /// <summary>
        /// Текст на нижней панели
        /// </summary>
        string BottomText { get; set; }
        /// <summary>
        /// Выводить ли нижнюю панель
        /// </summary>
        bool BottomVisible { get; set; }
        /// <summary>
        /// Шрифт нижней панели
        /// </summary>
        Font BottomFont { get; set; }
        /// <summary>
        /// Высота нижней панели
        /// </summary>
        float BottomHeight { get; set; }
        /// <summary>
        /// Цвет текста нижней панели
        /// </summary>
        Color BottomForeColor { get; set; }
	}
}
