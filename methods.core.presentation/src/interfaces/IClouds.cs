using System.Drawing;

using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
  	/// Интерфейс класса построения облака для оптимального режима развертки
  	/// </summary>
  	[ScriptCommentResource("InterfacesComments")]
 	public interface IClouds : IVisualElement
		{

            /// <summary>
            /// This adds an ellipse centred at (x, y) with the given a, b and gamma, colour and
            /// text. It returns an int, presumably an index as with IPie.AddSector.
            /// </summary>
            int AddEllipse(double x, double y, double a, double b, double gamma, Color color, string text);


            /// <summary>
            /// Предоставляет доступ к настройкам осей
            /// </summary>
            IAxes Axes { get;}

            /// <summary>
            /// Предоставляет доступ к настройкам легенд
            /// </summary>
            ILegends Legends { get; }

            /// <summary>
            /// Предоставляет доступ к настройкам подписей
            /// </summary>
            ILabels Labels { get; }
        
		}
}
