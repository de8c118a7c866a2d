/*
 * Defines a sampled signal: its type code, a type name, the sample array, its minimum and maximum,
 * and the sampling rate. The ScriptComment attributes attach script-facing descriptions to each
 * member.
 */
namespace TorreNia.LanveMex.methods.core.data
{
    using TorreNia.LanveMex.monitor;
    using TorreNia.LanveMex.script;

    public enum SignalTypeEnum
    {
        /// <summary>
        /// Undefined is 0, the default of an unset field, so a signal whose type was never assigned
        /// reads as Undefined.
        /// </summary>
        Undefined = 0,
        PPG       = 1,          
        ECG       = 2,      
        ESR       = 3,     
        SGR       = 4,    
        Audio     = 5,
        Osc       = 6,
    }
    
    [ScriptCommentResourceAttribute("ScriptComment")]
    public interface ISignal
    {
		[ScriptCommentAttribute("Тип сигнала", "", "")]
		SignalTypeEnum SignalType { get; }
		[ScriptCommentAttribute("Имя типа сигнала (ЭКГ, КГР, ФПГ и т.п.)", "", "")]
		string SignalTypeName { get; }
		[ScriptCommentAttribute("Массив данных", "", "")]
		float[] data { get; }
		[ScriptCommentAttribute("Минимум", "", "")]
		float min { get; }
		[ScriptCommentAttribute("Максимум", "", "")]
		float max { get; }
		[ScriptCommentAttribute("Частота квантования", "", "")]
		float SamplingRate { get; }
    }
}
