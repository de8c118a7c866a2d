using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
  	///Интерфейс, задающий подпись 
  	/// </summary>
  	public interface ILabel
  		{
  		/// <summary>
  		/// Подпись
  		/// </summary>
  		string Text{set;get;}
  		}
  	
   	/// <summary>
   	/// Интерфейс контейнера подписей
   	/// </summary>
   	public interface ILabels
  		{
        #region Альт.Настройки

		/// <summary>
		/// Вкл/Выкл видимость подписей
		/// </summary>
        [ScriptComment("Видимость подписей поумолчанию.", "", "")]
        bool DefaultVisible { get; set; }
		
		/// <summary>
		/// Удалённость подписей
		/// </summary>
        [ScriptComment("Удалённость подписей поумолчанию.", "", "")]
        int DefaultOffset { get; set; }
  	
        /// <summary>
		/// Шрифт подписей
		/// </summary>
        [ScriptComment("Шрифт подписей поумолчанию.", "", "")]
        Font DefaultFont { get; set; }
  	
        /// <summary>
        /// Доступ к подписи по индексу
        /// </summary>		
        [ScriptComment("Возвращает отдельную подпись.", "", "")]
        ILabel this[int index] {get;}
		#endregion
	
        }

}
