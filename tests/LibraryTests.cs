/*
 * Checks the Library Songs page against a music folder that the tests build themselves. The cases
 * are listing after storage permission is granted, filtering with the search bar, playing a chosen
 * song with its album cover, and adding a song to the playlist from its row. LibraryWithSongs
 * waits until all three songs are listed before it returns the page.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.MediaManager;
using Plugin.Permissions;
using Snow_Music_Player;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        // Two albums: "Album A" with a cover and two songs, "Album B" with one song and no cover.
        internal static Page LibraryWithSongs(App app)
        {
            Directory.CreateDirectory(Path.Combine(Phone.Music, "Album A"));
            Directory.CreateDirectory(Path.Combine(Phone.Music, "Album B"));
            File.WriteAllBytes(Path.Combine(Phone.Music, "Album A", "cover.jpg"), new byte[] { 1, 2, 3 });
            foreach (var song in new[] { "Album A/Alpha.mp3", "Album A/Beta.mp3", "Album B/Gamma.mp3" })
            {
                // Each file holds only its own path as text, which is enough because the library
                // service lists names and never reads the audio.
                File.WriteAllText(Path.Combine(Phone.Music, song), song);
            }
            var page = Phone.Open(app, "Library Songs");
            Phone.Refresh(page);
            Phone.Until(() => Titles(page).Count() == 3);
            return page;
        }

        static IEnumerable<string> Titles(Page page) =>
            ((IEnumerable<LibrarySongs>)Phone.Find<ListView>(page, "gridView2").ItemsSource)?.Select(s => s.Title) ?? new string[0];

        [Fact]
        public void RefreshListsSongsOnlyWithPermissionAndTheListComesBack()
        {
            var app = Phone.Start();
            var page = Phone.Open(app, "Library Songs");
            CrossPermissions.Current.UserAllows = false;
            Phone.Refresh(page);
            Phone.Until(() => Phone.Alerted("Permission Denied"));
            Assert.True(Phone.Alerted("Loading time depends number of musics present in your library"));
            Assert.Empty(Titles(page));

            CrossPermissions.Current.UserAllows = true;
            page = LibraryWithSongs(app);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Titles(page));
            Assert.True(Phone.Find<SearchBar>(page, "searchBar").IsVisible);
            var list = Phone.Find<ListView>(page, "gridView2");
            // Row 0 is Alpha, in "Album A" with cover.jpg, so its image is built from bytes. Row 2
            // is Gamma, in "Album B" with no cover, so its source stays null.
            Assert.IsType<StreamImageSource>(Phone.Row(list, 0).Children.OfType<Image>().First().Source);
            Assert.Null(Phone.Row(list, 2).Children.OfType<Image>().First().Source);

            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Titles(Phone.Open(app, "Library Songs")));
        }

        [Fact]
        public void SearchBarKeepsMatchingTitlesAndClearingShowsAll()
        {
            var app = Phone.Start();
            var page = LibraryWithSongs(app);
            var bar = Phone.Find<SearchBar>(page, "searchBar");
            // "mm" appears only in Gamma, so one title remains; clearing the text must bring all
            // three back.
            bar.Text = "mm";
            Assert.Equal(new[] { "Gamma" }, Titles(page));
            bar.Text = "";
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Titles(page));

            // A newly opened page must apply the filter too, not only the first page.
            page = Phone.Open(app, "Library Songs");
            Phone.Find<SearchBar>(page, "searchBar").Text = "mm";
            Assert.Equal(new[] { "Gamma" }, Titles(page));
        }

        [Fact]
        public void ChoosingASongPlaysItWithItsCover()
        {
            var app = Phone.Start();
            var page = LibraryWithSongs(app);
            // Index 1 is Beta, whose "Album A" cover must reach both the notification icon and the
            // player's round image.
            Phone.Find<ListView>(page, "gridView2").SelectedItem = MainPage.librarySongs[1];

            var player = (playerPage1)Phone.Modal(app);
            var file = CrossMediaManager.Current.File;
            Assert.Equal(Path.Combine(Phone.Music, "Album A", "Beta.mp3"), file.Url);
            Assert.Equal(Path.Combine(Phone.Music, "Album A", "cover.jpg"), file.Metadata.DisplayIconUri);
            Assert.IsType<StreamImageSource>(Phone.Find<Image>(player, "circImage").Source);
        }

        [Fact]
        public void DotsAddTheSongToThePlaylistPage()
        {
            var app = Phone.Start();
            var page = LibraryWithSongs(app);
            // The last image in a row is the dots icon. Row 2 is Gamma, which must then be the
            // only entry on the playlist page.
            Phone.Tap(Phone.Row(Phone.Find<ListView>(page, "gridView2"), 2).Children.OfType<Image>().Last());
            Phone.Until(() => Phone.Alerted("Added to My Playlist"));

            var playlist = Phone.Open(app, "Playlist");
            var songs = (IEnumerable<playListsongs>)Phone.Find<ListView>(playlist, "gridView2").ItemsSource;
            Assert.Equal(new[] { "Gamma" }, songs.Select(s => s.Title111));
        }
    }
}
