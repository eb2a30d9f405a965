using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Plugin.MediaManager;
using Plugin.Permissions;
using Snow_Music_Player;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class DownloadTests
    {
        static string Downloads => Path.Combine(Phone.Music, "Downloads");

        static ObservableCollection<downloadedsongs> Songs(Page page) =>
            (ObservableCollection<downloadedsongs>)Phone.Find<ListView>(page, "gridView2").ItemsSource;

        /// <summary>
        /// The files are written before the refresh so the listing sees both, and Until waits for
        /// the list to fill in the background.
        /// </summary>
        static Page DownloadsWithTwoSongs(App app)
        {
            Directory.CreateDirectory(Downloads);
            File.WriteAllText(Path.Combine(Downloads, "First.mp3"), "1");
            File.WriteAllText(Path.Combine(Downloads, "Second.mp3"), "2");
            var page = Phone.Open(app, "Downloads");
            Phone.Refresh(page);
            Phone.Until(() => Songs(page).Count == 2);
            return page;
        }

        [Fact]
        public void DownloadIconSavesTheStreamOnlyWithPermission()
        {
            var app = Phone.Start();
            var player = SearchTests.PlayFirstResult(app, out _);
            var icon = Phone.Find<Image>(player, "downloadButton");
            var saved = Path.Combine(Downloads, "Snow Waltz.mp3");

            // With the dialog refused, the first tap must only alert; the same icon, tapped again
            // after allowing, must start the download.
            CrossPermissions.Current.UserAllows = false;
            Phone.Tap(icon);
            Phone.Until(() => Phone.Alerted("Permission Denied"));

            CrossPermissions.Current.UserAllows = true;
            Phone.Tap(icon);
            Phone.Until(() => Phone.Alerted("Downloading.."));
            var stream = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "track.mp3"));
            // Checking the length as well as the file's existence waits out a file that is still
            // being written.
            Phone.Until(() => File.Exists(saved) && new FileInfo(saved).Length == stream.Length);
            Assert.Equal(stream, File.ReadAllBytes(saved));
        }

        [Fact]
        public void RefreshListsDownloadsOnlyWithPermissionAndTheListComesBack()
        {
            var app = Phone.Start();
            var page = Phone.Open(app, "Downloads");
            CrossPermissions.Current.UserAllows = false;
            Phone.Refresh(page);
            Phone.Until(() => Phone.Alerted("Permission Denied"));
            Assert.Empty(Songs(page));

            CrossPermissions.Current.UserAllows = true;
            DownloadsWithTwoSongs(app);
            // Opening the page a second time checks that the list survives navigation, not only
            // the first refresh.
            var again = Phone.Open(app, "Downloads");
            Assert.Equal(new[] { "First", "Second" }, Songs(again).Select(s => s.Title));
        }

        [Fact]
        public void ChoosingADownloadPlaysItsFileOnTheLocalPlayer()
        {
            var app = Phone.Start();
            var page = DownloadsWithTwoSongs(app);
            Phone.Find<ListView>(page, "gridView2").SelectedItem = Songs(page)[1];

            var player = (playerPage1)Phone.Modal(app);
            Assert.Equal(Path.Combine(Downloads, "Second.mp3"), CrossMediaManager.Current.File.Url);
            Assert.Equal("TabIcons/defImage.png", ((FileImageSource)Phone.Find<Image>(player, "circImage").Source).File);
            // A downloaded file has no album, so the player shows the default image and hides both
            // of these buttons.
            Assert.False(Phone.Find<Snow_Music_Player.Button>(player, "btn2").IsVisible);
            Assert.False(Phone.Find<Snow_Music_Player.Button>(player, "btn3").IsVisible);
        }
    }
}
