/*
 * Tests the playlist through the Phone helper: songs are added from the library page by tapping
 * the last image of a row, and then the Playlist page is opened. From there the tests check the
 * list, its delete images and the player that opens. Playlist builds the fixture each test starts
 * from. Songs reads the list's current items, Choose selects one and returns the modal player
 * page, and Playing reduces the media manager's current file to a bare title. The tests cover
 * order, duplicates, deletion that lasts after reopening, previous and next, advancing when a
 * track ends, and a song played alone.
 */
using System.Collections.Generic;
using System.Linq;
using Plugin.MediaManager;
using Snow_Music_Player;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class PlaylistTests
    {
        // Adds the library's songs Alpha, Beta, Gamma, Alpha, ... to the playlist and opens it.
        static Page Playlist(App app, int count)
        {
            var library = LibraryTests.LibraryWithSongs(app);
            for (int i = 0; i < count; i++)
            {
                // The index i % 3 cycles through rows 0, 1, 2, so a count of 4 taps rows 0, 1, 2,
                // 0. The last image in a library row is the add control.
                Phone.Tap(Phone.Row(Phone.Find<ListView>(library, "gridView2"), i % 3).Children.OfType<Image>().Last());
            }
            return Phone.Open(app, "Playlist");
        }

        /// <summary>
        /// ItemsSource is read again on every call, so the result follows taps that change or
        /// replace the list without the page being reopened.
        /// </summary>
        static IList<playListsongs> Songs(Page page) => (IList<playListsongs>)Phone.Find<ListView>(page, "gridView2").ItemsSource;

        static playerPage1 Choose(App app, Page playlist, int index)
        {
            // Setting SelectedItem acts as the user's choice. The page must answer by pushing a
            // playerPage1 modal, or the cast fails.
            Phone.Find<ListView>(playlist, "gridView2").SelectedItem = Songs(playlist)[index];
            return (playerPage1)Phone.Modal(app);
        }

        /// <summary>
        /// Keeps only the file name without its extension, so a URL ending in Beta.mp3 reads as
        /// Beta.
        /// </summary>
        static string Playing => System.IO.Path.GetFileNameWithoutExtension(CrossMediaManager.Current.File.Url);

        [Fact]
        public void PlaylistShowsRefreshesAndDeletesForGood()
        {
            var app = Phone.Start();
            var page = Playlist(app, 3);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Songs(page).Select(s => s.Title111));
            // The first image in a row is the artwork, and it must be built from a stream rather
            // than a file or a URI.
            Assert.IsType<StreamImageSource>(Phone.Row(Phone.Find<ListView>(page, "gridView2"), 0).Children.OfType<Image>().First().Source);

            // Refreshing must not duplicate entries, so the count stays at 3.
            Phone.Refresh(page);
            Assert.Equal(3, Songs(page).Count);
            var library = Phone.Open(app, "Library Songs");
            // Adding row 0 again shows that duplicates are kept and appended at the end.
            Phone.Tap(Phone.Row(Phone.Find<ListView>(library, "gridView2"), 0).Children.OfType<Image>().Last());
            page = Phone.Open(app, "Playlist");
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma", "Alpha" }, Songs(page).Select(s => s.Title111));

            // Tapping the last image of row 1 deletes Beta. Reopening the page on the next line
            // proves the deletion was stored and not only taken out of the view.
            Phone.Tap(Phone.Row(Phone.Find<ListView>(page, "gridView2"), 1).Children.OfType<Image>().Last());
            Assert.Equal(new[] { "Alpha", "Gamma", "Alpha" }, Songs(page).Select(s => s.Title111));
            Assert.Equal(new[] { "Alpha", "Gamma", "Alpha" }, Songs(Phone.Open(app, "Playlist")).Select(s => s.Title111));
        }

        [Fact]
        public void ChoosingTheEleventhSongPlaysItInPlaylistMode()
        {
            var app = Phone.Start();
            // With 12 songs the titles cycle Alpha, Beta, Gamma, so index 10 gives 10 % 3 = 1,
            // which is Beta.
            var player = Choose(app, Playlist(app, 12), 10);
            Assert.Equal("Beta", Playing);
            // Playlist mode shows up as visible previous and next buttons.
            Assert.True(Phone.Find<Snow_Music_Player.Button>(player, "btn2").IsVisible);
            Assert.True(Phone.Find<Snow_Music_Player.Button>(player, "btn3").IsVisible);
        }

        [Fact]
        public void NextPreviousAndTrackEndMoveThroughThePlaylist()
        {
            var app = Phone.Start();
            var player = Choose(app, Playlist(app, 3), 2);
            var previous = (IButtonController)Phone.Find<Snow_Music_Player.Button>(player, "btn2");
            var next = (IButtonController)Phone.Find<Snow_Music_Player.Button>(player, "btn3");
            Assert.Equal("Gamma", Playing);

            // Next on the last item, index 2, wraps around to index 0, which is Alpha.
            next.SendClicked();
            Assert.Equal("Alpha", Playing);
            // Previous at index 0 leaves Alpha playing rather than wrapping to Gamma.
            previous.SendClicked();
            Assert.Equal("Alpha", Playing);
            next.SendClicked();
            Assert.Equal("Beta", Playing);
            // A finished track advances the same way as next, and after Gamma it wraps back to
            // Alpha.
            CrossMediaManager.Current.ReportFinished();
            Assert.Equal("Gamma", Playing);
            CrossMediaManager.Current.ReportFinished();
            Assert.Equal("Alpha", Playing);

            // A song played later on its own neither moves the closed playlist nor updates its page.
            app.MainPage.Navigation.PopModalAsync();
            // Library song 2 is Gamma. Played on its own, its finish report must not advance, so
            // Gamma is still playing.
            Phone.Find<ListView>(Phone.Open(app, "Library Songs"), "gridView2").SelectedItem = MainPage.librarySongs[2];
            CrossMediaManager.Current.ReportProgress(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(185));
            CrossMediaManager.Current.ReportFinished();
            Assert.Equal("Gamma", Playing);
            // The closed player page must ignore the progress report, so its Duration label stays
            // unset.
            Assert.Null(Phone.Find<Label>(player, "Duration").Text);
        }

        [Fact]
        public void LocalPlayerControlsPauseFollowProgressAndSeek()
        {
            var app = Phone.Start();
            var library = LibraryTests.LibraryWithSongs(app);
            // Plays the first library song outside any playlist, then runs the same control checks
            // as the search player.
            Phone.Find<ListView>(library, "gridView2").SelectedItem = MainPage.librarySongs[0];
            SearchTests.PlayerControls((playerPage1)Phone.Modal(app));
        }
    }
}
