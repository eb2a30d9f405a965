/*
 * Contract for playing MP3 or WAV files by name, with each call returning a bool.
 */
namespace Snow_Music_Player.Services
{
    public interface IAudio
    {
        bool PlayMp3File(string fileName);
        bool PlayWavFile(string fileName);
    }
}
