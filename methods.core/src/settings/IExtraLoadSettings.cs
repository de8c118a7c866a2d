/*
 * Describes an optional extra load during a test: whether it is used, which sound kind it takes,
 * and a default volume.
 */
namespace TorreNia.LanveMex.methods.core.settings
{
    public enum ExtraLoadTypes
    {
        None                = 0,
        SoundClicks         = 1,
        SoundSpeech         = 2,
        SoundWhiteNoise     = 3,
        SoundAudioFile      = 4,
    }

    public interface IExtraLoadSettings
    {
        bool UseExtraLoad { get; set; }
        ExtraLoadTypes ExtraLoadType { get; set; }
        int DefaultVolume { get; set; }
    }
}
