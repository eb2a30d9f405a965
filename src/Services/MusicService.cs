/*
 * Builds the music library from the user's music folder. Albums lists that folder and all its
 * subfolders in ordinal order, and an album's number is its index in that list, so getmusics and
 * arturi give the same ids only while the folder tree is unchanged between calls. Each song takes
 * its folder's cover, the first .jpg or .png by ordinal name, read once per folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xamarin.Forms;

[assembly: Dependency(typeof(Snow_Music_Player.Services.MusicService))]
namespace Snow_Music_Player.Services
{
    /// <summary>
    /// Lists the .mp3 songs under the user's music folder, subfolders included. An album is the
    /// folder a song is in, numbered in the order of the folders; its cover is a .jpg or .png there.
    /// </summary>
    public class MusicService : IMusicService
    {
        static string[] Albums()
        {
            var music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic, Environment.SpecialFolderOption.DoNotVerify);
            if (!Directory.Exists(music))
            {
                return new string[0];
            }
            // Prepend adds the music folder itself so that songs at its top level form an album;
            // the sort then places it, for example "/m" before "/m/Album A", giving it index 0.
            return Directory.GetDirectories(music, "*", SearchOption.AllDirectories).Prepend(music).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        public ObservableCollection<LibrarySongs> getmusics()
        {
            var songs = new ObservableCollection<LibrarySongs>();
            var albums = Albums();
            for (int album = 0; album < albums.Length; album++)
            {
                var artPath = Cover(albums[album]);
                var thumbnail = Read(artPath);
                foreach (var path in Directory.GetFiles(albums[album], "*.mp3").OrderBy(p => p, StringComparer.Ordinal))
                {
                    // Id counts songs across all albums starting from 1. With "Album A" holding
                    // Alpha and Beta, Gamma in "Album B" gets Id 3 and AlbumId 2, because the top
                    // folder is 0 and "Album A" is 1.
                    songs.Add(new LibrarySongs
                    {
                        Id = (songs.Count + 1).ToString(),
                        AlbumId = album.ToString(),
                        Title = Path.GetFileNameWithoutExtension(path),
                        path = path,
                        thumbnail = thumbnail,
                        artPath = artPath
                    });
                }
            }
            return songs;
        }

        public byte[] GetImageBytes(long albumId)
        {
            return Read(arturi(albumId));
        }

        public string arturi(long albumId)
        {
            var albums = Albums();
            // An id outside the current folder list gives null, which Read passes on as null
            // bytes.
            return albumId >= 0 && albumId < albums.Length ? Cover(albums[albumId]) : null;
        }

        static string Cover(string folder)
        {
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".png", StringComparison.OrdinalIgnoreCase));
        }

        static byte[] Read(string cover)
        {
            return cover == null ? null : File.ReadAllBytes(cover);
        }
    }
}
