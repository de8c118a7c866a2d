using TorreNia.LanveMex.device.hardware.functions;

namespace TorreNia.LanveMex.device.hardware.functions
{
	/// <summary>
	/// Определяет фукнциональность алгоритма, позволяющего детектировать качество PPG-сигнала
	/// </summary>
	public interface IPpgSignalQualityDetector : IFunction
	{
        /// <summary>
        /// Возвращает, активен ли PPG-сигнал на текущий момент.
        /// </summary>
        /// <param name="DefectDescription">Строка с комментарием по поводу того, чем сигнал неактивен</param>
        /// <returns>Статус доступности данных с PPG-канала</returns>
        bool IsSignalOK( ref string DefectDescription );
    }
}
