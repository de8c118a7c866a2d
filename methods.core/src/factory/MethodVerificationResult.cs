using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.methods.core.factory
{
	public class MethodVerificationResult
	{
        /// <summary>
        /// Количество ошибок, обнаруженных при проверке метода
        /// </summary>
		public int error_count;

        /// <summary>
        /// Количество не критичных ошибок, обнаруженных при проверке метода
        /// </summary>
		public int warn_count;

        /// <summary>
        /// Можно ли использовать метод в системе LanveMex
        /// </summary>
        public bool is_usable
        {
            get
            {
                // Warnings never make a method unusable. Only a nonzero error count does.
                return (0 == error_count);
            }
        }
	}
}
