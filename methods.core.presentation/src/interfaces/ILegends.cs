using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
#if OLDER_SCRIPT_API // older copies; LegendCompassEnum.cs and LegendOrientationEnum.cs are built
   	/// <summary>
  	/// Положение легенды в виде компаса
  	/// </summary>
   	public enum LegendCompassEnum
      	{
   		/// <summary>
   		/// Сверху
   		/// </summary>
     		North,
     	
  		/// <summary>
   		/// Сверху справа
   		/// </summary>
   		NorthEast,
     	
   		/// <summary>
   		/// Справа
   		/// </summary>
   		East,
     	
   		/// <summary>
   		/// Снизу справа
   		/// </summary>
   		SouthEast,
     	
   		/// <summary>
   		/// Снизу
   		/// </summary>
     		South,
     	
   		/// <summary>
   		/// Снизу слева
   		/// </summary>
   		SouthWest,
     	
   		/// <summary>
   		/// Слева
   		/// </summary>
   		West,
     	
   		/// <summary>
   		/// Сверху слева
   		/// </summary>
   		NorthWest
       }
  	
   	/// <summary>
  	/// Ориентация легенды
  	/// </summary>
   	public enum LegendOrientationEnum
   		{
   		/// <summary>
   		/// В строку
   		/// </summary>
   		Horizontal,
   		/// <summary>
   		/// В колонку
  		/// </summary>
   		Vertical,
   	}
#endif
  	
   	/// <summary>
   	/// Интерфейс задает способ организации легенд в графиках
   	/// </summary>
     public interface ILegends
  		{
          #region Альтернативные настройки

        /// <summary>
        /// Расположение легенды относительно области данных
        /// </summary>
        [ScriptComment("Расположение легенды относительно области данных.", "", "")]
        LegendCompassEnum Compass { get; set; }
  	
        /// <summary>
        /// Шрифт текста записи в легенде
        /// </summary>
        [ScriptComment("Шрифт записей в легенде.", "", "")]
        Font Font { get; set; }
  	
        /// <summary>
        /// Нужно ли отображать легенду
        /// </summary>
        [ScriptComment("Нужно ли отображать легенду.", "", "")]
        bool Visible { get; set; }
  	
        /// <summary>
        /// Расположение подписей в легенде
        /// </summary>
        [ScriptComment("Расположение подписей в легенде.", "", "")]
        LegendOrientationEnum Orientation { get; set; }
        
        #endregion
     }

}
