/*
 * Lists and saves downloaded songs as .mp3 files in a Downloads subfolder of the music folder.
 * getdownloads reads that folder in name order. DownloadSongs writes each fetched file there on a
 * background task, so a listing made right after a download call may not include it yet.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(Snow_Music_Player.Services.DownloadService))]
namespace Snow_Music_Player.Services
{
    /// <summary>
    /// Keeps downloaded songs as "title.mp3" in a Downloads folder inside the user's music folder.
    /// </summary>
    public class DownloadService : Idownloads
    {
        static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic, Environment.SpecialFolderOption.DoNotVerify), "Downloads");

        public ObservableCollection<downloadedsongs> getdownloads()
        {
            var songs = new ObservableCollection<downloadedsongs>();
            // A missing folder gives an empty list rather than an error; the first download
            // creates the folder.
            if (Directory.Exists(Folder))
            {
                foreach (var path in Directory.GetFiles(Folder, "*.mp3").OrderBy(p => p))
                {
                    songs.Add(new downloadedsongs { Title = Path.GetFileNameWithoutExtension(path), path = path });
                }
            }
            return songs;
        }

        /// <summary>
        /// Fetches the song in the background, as the phone's download manager would.
        /// </summary>
        public void DownloadSongs(string url, string title)
        {
            // The task is not returned, so the caller cannot await it, and any exception from the
            // fetch or the write stays inside the task.
            Task.Run(async () =>
            {
                using (HttpClient client = new HttpClient())
                {
                    var song = await client.GetByteArrayAsync(url);
                    Directory.CreateDirectory(Folder);
                    // The title becomes the file name, so a second song with the same title
                    // overwrites the first.
                    File.WriteAllBytes(Path.Combine(Folder, title + ".mp3"), song);
                }
            });
        }
    }
}
