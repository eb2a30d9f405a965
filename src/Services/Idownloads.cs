/*
 * Contract that lists downloaded songs as an observable collection and starts a download from a
 * URL and a title.
 */
using System.Collections.ObjectModel;

namespace Snow_Music_Player.Services
{
    public interface Idownloads
    {
        ObservableCollection<downloadedsongs> getdownloads();
        void DownloadSongs(string url, string title);
    }
}
