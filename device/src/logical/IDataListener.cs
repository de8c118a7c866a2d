using TorreNia.LanveMex.device.hardware;

namespace TorreNia.LanveMex.device.logical
{
    /// <summary>
    /// Интерфейс слушателя данных со сбалансированного моста
    /// </summary>
    public interface IDataListener
    {
        /// <summary>
        /// Пришли новые данные с устройства
        /// </summary>
        /// <param name="channel">Устройство, с которого пришли данные</param>
        /// <param name="data">Буфер с данными</param>
        /// <param name="offset">Начало данных в буфере</param>
        /// <param name="length">Количество отсчетов в буфере</param>
        /// <param name="timestamp">Время отсчетов, в [мс]</param>
        void OnData( IChannel channel, int[] data, int offset, int length, long timestamp, long raw_timestamp );
    }
}
