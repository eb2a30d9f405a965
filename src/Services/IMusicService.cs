/*
 * Contract that returns library songs as an observable collection, plus image bytes and a string
 * looked up by album id.
 */
using System.Collections.ObjectModel;

namespace Snow_Music_Player.Services
{
    public interface IMusicService
    {
        ObservableCollection<LibrarySongs> getmusics();
        byte[] GetImageBytes(long albumId);
        string arturi (long albumId);
    }
 

}
