using TorreNia.LanveMex.device.hardware.functions;

namespace TorreNia.LanveMex.device.hardware.functions
{
	/// <summary>
	/// Определяет фукнциональность алгоритма, позволяющего анализировать качество контакта между сенсором и телом пациента
	/// при работе с PPG-прибором
	/// </summary>
	public interface IPpgSensorSkinContactAnalyzerFunction : IFunction
    {
        /// <summary>
        /// Возвращает оценку качества контакта [ 0.0, 1.0 ]
        /// </summary>
        /// <returns>Оценка качества контакта [ 0.0, 1.0 ]</returns>
        float GetContactLevel();
    }
}
