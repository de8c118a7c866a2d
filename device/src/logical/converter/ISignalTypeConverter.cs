using System;
using System.Collections;

namespace TorreNia.LanveMex.device.logical.converter
{
	/// <summary>
	/// Интерфейс конвертера данных
	/// </summary>
	public interface ISignalTypeConverter
    {
        /// <summary>
        /// Called with the sampling frequency before Convert so the converter can set up
        /// rate-dependent state.
        /// </summary>
        void Init( double samplingFrequency );

        /// <summary>
        /// Output goes into a caller-supplied ArrayList instead of a returned array.
        /// </summary>
        void Convert( int[] data_in, ArrayList data_out );

        /// <summary>
        /// Возвращает разряднось [bit/sample]
        /// </summary>
        int GetBitsPerSample();
	}
}
