/*
 * Tests the online search page and the streaming player it opens, with endpoints taken from
 * environment variables and from Phone.Api. Search fills in the entry and taps the icon beside it.
 * PlayFirstResult searches for snow, selects the first result, checks the artwork and returns the
 * modal playerPage. PlayerControls holds the play, pause, progress and seek checks that
 * PlaylistTests also runs against the local player. Failure paths point an endpoint variable at an
 * address where nothing answers, then expect an alert or an empty result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.MediaManager;
using Plugin.MediaManager.Abstractions.Enums;
using Snow_Music_Player;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class SearchTests
    {
        // Types the text and taps the search icon, the last image in the search bar.
        static ListView Search(Page page, string text)
        {
            var box = Phone.Find<Entry>(page, "textSearch");
            box.Text = text;
            // The icons sit in the entry's parent grid, and the cast fails if that parent is not a
            // Grid.
            Phone.Tap(((Grid)box.Parent).Children.OfType<Image>().Last());
            return Phone.Find<ListView>(page, "gridView2");
        }

        internal static playerPage PlayFirstResult(App app, out MyPlayer track)
        {
            // Starts from the current page of the detail navigation stack, so it also works again
            // after a player modal has been popped.
            var page = ((NavigationPage)((MasterDetailPage)app.MainPage).Detail).CurrentPage;
            var list = Search(page, "snow");
            // Results arrive asynchronously, and the list becomes visible once they are bound.
            Phone.Until(() => list.IsVisible);
            track = ((ObservableCollection<MyPlayer>)list.ItemsSource).First();
            list.SelectedItem = track;
            Phone.Until(() => Phone.Modal(app) is playerPage);
            // The artwork is checked on the search page's circular image, which must hold the
            // chosen track's thumbnail URI.
            Assert.Equal(track.thumbnail11, ((UriImageSource)Phone.Find<CircleImage>(page, "circImage22").Source).Uri.ToString());
            return (playerPage)Phone.Modal(app);
        }

        [Fact]
        public void SearchListsMatchingTracksAndAnEmptyBoxOnlyAlerts()
        {
            var app = Phone.Start();
            var page = Phone.Open(app, "Search Songs");

            var list = Search(page, "");
            // An empty box only raises an alert, and the ItemsSource that is still null shows that
            // no results were bound.
            Phone.Until(() => Phone.Alerted("Please enter some some text"));
            Assert.Null(list.ItemsSource);

            // The query in capitals still returns the three snow titles.
            Search(page, "SNOW");
            Phone.Until(() => list.IsVisible);
            var tracks = (ObservableCollection<MyPlayer>)list.ItemsSource;
            Assert.Equal(new[] { "Snow Waltz", "Let It Snow Tonight", "Snowfall Drive" }, tracks.Select(t => t.Title1));
            Assert.Equal("https://example.com/artwork/snow-waltz.jpg", tracks[0].thumbnail11);
            // The second result must carry the bundled icon path instead of a web image.
            Assert.Equal("TabIcons/mp3D.png", tracks[1].thumbnail11);

            // The endpoint is read again on this search, so the request fails. The page must then
            // alert and hide its loading label rather than leave it showing.
            Environment.SetEnvironmentVariable("TRACKS_API", "http://127.0.0.1:1");
            Search(page, "snow");
            Phone.Until(() => Phone.Alerted("Try again"));
            Assert.False(Phone.Find<Label>(page, "loadingLabel").IsVisible);
        }

        [Fact]
        public void ChoosingAResultPlaysItsStreamOnThePlayerPage()
        {
            var app = Phone.Start();
            var player = PlayFirstResult(app, out var track);

            Assert.Equal("Snow Waltz", Phone.Find<Label>(player, "titleText").Text);
            var media = CrossMediaManager.Current;
            // The stream URL is built from the API address, the track id and a client_id query.
            Assert.Equal(Phone.Api.Address + "/tracks/1/stream?client_id=YOUR_SOUNDCLOUD_STREAM_CLIENT_ID", media.File.Url);
            Assert.Equal(MediaPlayerStatus.Playing, media.Status);
            // The notification manager must hold the very same file object and report the same
            // playing state.
            Assert.Same(media.File, media.MediaNotificationManager.File);
            Assert.Equal(MediaPlayerStatus.Playing, media.MediaNotificationManager.Status);
            Assert.Equal(track.thumbnail11, media.File.Metadata.DisplayIconUri);

            // Once another result plays, the closed player no longer follows progress.
            app.MainPage.Navigation.PopModalAsync();
            PlayFirstResult(app, out _);
            // Progress now goes to the newer player page, so the first page's Duration label stays
            // null.
            media.ReportProgress(TimeSpan.Zero, TimeSpan.FromSeconds(185));
            Assert.Null(Phone.Find<Label>(player, "Duration").Text);
        }

        [Fact]
        public void PlayerControlsPauseFollowProgressAndSeek()
        {
            var app = Phone.Start();
            PlayerControls(PlayFirstResult(app, out _));
        }

        // Play/pause, progress reports and a slider drag, on either player page.
        internal static void PlayerControls(Page player)
        {
            var media = CrossMediaManager.Current;
            var play = Phone.Find<Snow_Music_Player.Button>(player, "btn1");

            ((IButtonController)play).SendClicked();
            Assert.Equal("TabIcons/play22.png", ((FileImageSource)play.Image).File);
            Assert.Equal(MediaPlayerStatus.Paused, media.Status);
            ((IButtonController)play).SendClicked();
            Assert.Equal("TabIcons/pause22.png", ((FileImageSource)play.Image).File);
            Assert.Equal(MediaPlayerStatus.Playing, media.Status);

            var slider = Phone.Find<Slider1>(player, "ProgressBar");
            // A duration of 185 seconds sets Maximum to 185 and the Duration text to 3:05, since
            // 185 = 3 × 60 + 5.
            media.ReportProgress(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(185));
            Assert.Equal(185, slider.Maximum);
            Assert.Equal(60, slider.Value);
            Assert.Equal("3:05", Phone.Find<Label>(player, "Duration").Text);

            // While the thumb is held, progress reports must not move the slider, so the dragged
            // value of 120 survives a report of 61.
            slider.TouchDownEvent(slider, EventArgs.Empty);
            slider.Value = 120;
            media.ReportProgress(TimeSpan.FromSeconds(61), TimeSpan.FromSeconds(185));
            Assert.Equal(120, slider.Value);
            // Releasing the thumb seeks the media to the slider value of 120 seconds.
            slider.TouchUpEvent(slider, EventArgs.Empty);
            Assert.Equal(TimeSpan.FromSeconds(120), media.Position);
        }

        [Fact]
        public async System.Threading.Tasks.Task SearchYoutubeReturnsMatchingVideosOrNoneWhenUnreachable()
        {
            Phone.Start();
            // The static search is called directly, without a page, and the results are mapped to
            // id, title, publisher, date and thumbnail.
            var videos = await searchPage1.SearchYoutube("snow", 2);
            Assert.Equal(new[] { "vSnowWaltz1", "vLetItSnow2" }, videos.Select(v => v.VideoId));
            Assert.Equal("Snow Waltz", videos[0].Title);
            Assert.Equal("Winter Strings", videos[0].Publisher);
            Assert.Equal("2019-05-04", videos[0].Time);
            Assert.Equal("https://example.com/thumbnails/vSnowWaltz1.jpg", videos[0].Thumbnail);

            // With the video endpoint unreachable, the search returns an empty result instead of
            // throwing.
            Environment.SetEnvironmentVariable("VIDEO_API", "http://127.0.0.1:1");
            Assert.Empty(await searchPage1.SearchYoutube("snow", 2));
        }
    }
}
