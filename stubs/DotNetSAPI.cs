// Stand-in for the Windows speech COM object (SAPI 5 SpVoice, used through the DotNetSAPI interop assembly).
// FrmMain creates one and never speaks; this plain class only gives it something to create.
namespace DotNetSAPI
{
    public class SpVoice
    {
        public SpVoice()
        {
        }
    }

    public enum SpeechVoiceSpeakFlags
    {
        SVSFlagsAsync = 1
    }
}
