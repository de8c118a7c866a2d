namespace TorreNia.LanveMex.device.hardware.rb_16
{
	/// <summary>
	/// Declared in the rb_16 namespace despite its folder; values are consecutive int codes from 0
	/// to 21.
	/// </summary>
	public enum BM_COMMAND : int
	{
		BMC_GET_VERSION			= 0,
		BMC_SET_TIMER			= 1,
		BMC_RESET_CONTROLLER	= 2,
		BMC_SET_LIGHT_DIOD		= 3,
		/// <summary>
		/// Reserved codes still occupy their slots, so inserting or removing members would shift
		/// every later code.
		/// </summary>
		BMC_RESERVED_2			= 4,
		BMC_RESERVED_3			= 5,
		BMC_RESERVED_5			= 6,
		BMC_MEASURING_ON_OFF	= 7,
		BMC_CONTROL_SIGNAL		= 8,
		BMC_TRANSMITTER_TEST	= 9,
		BMC_RECIEVER_TEST		= 10,
		BMC_RESERVED_0			= 11,
		BMC_SAMPLING_RATE		= 12,
		BMC_SET_POTENTIOMETER	= 13,
		BMC_SET_CHANNEL_MASK	= 14,
		BMC_SET_LPF				= 15,
		BMC_SET_SHORT_MESSAGE	= 16,
		BMC_SET_LONG_MESSAGE	= 17,
		BMC_SET_8BITS_ADC_ONLY	= 18,
		BMC_CFLB				= 19,
		BMC_SWITCH_LED			= 20,

		/// <summary>
		/// Сбросить буфер USB и дождаться его драйвером ответа символом MARKER.
		/// Эта команда позволяет решить одну проблему.
		/// При смене режима измерений по какой-то причине не до конца сбрасывается буфер USB.
		/// В результате в течении нескольких пакетов приходят данные старого режима и, существенно,
		/// в неправильном формате. Чаще всего - это дополнительный маркер при переходе в режим без маркера.
		/// </summary>
		BMC_FLUSH_USB_BUFFER = 21,
	};
}
