/*
 * Searches a tracks web API for the text typed on the page and shows the results in a grid, then
 * opens a player page for the chosen row. Tapping the search control clears the lists and the
 * grid, then awaits getVideos. getVideos fetches JSON through GetUserPlayList, turns each result
 * into a MyPlayer in Tracks and binds Tracks to the grid. The grid and Tracks share the one
 * collection in the tracks field, so the tap handler's clear must run before the fill.
 * SearchYoutube is a separate static query of a video search API that builds and returns its own
 * collection.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.MediaManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Snow_Music_Player
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class searchPage1 : ContentPage
    {
        public ObservableCollection<DownloadCategory> downloadedMusics = new ObservableCollection<DownloadCategory>();
        public ObservableCollection<LibrarySongs> libraryMusics = new ObservableCollection<LibrarySongs>();
        public ObservableCollection<MyVideo> youtubeVideos = new ObservableCollection<MyVideo>();
        List<Category> youtubeLinks = new List<Category>();
        /// <summary>
        /// Backing field for Tracks. The tap handler clears this instance and getVideos adds to it
        /// through the property, so the grid is always rebound to the same object.
        /// </summary>
        ObservableCollection<MyPlayer> tracks = new ObservableCollection<MyPlayer>();
        ObservableCollection<spotifyMusics> spotifyTracks = new ObservableCollection<spotifyMusics>();
        public ObservableCollection<MyVideo> yFirst10 = new ObservableCollection<MyVideo>();
        public ObservableCollection<MyVideo> ySecond10 = new ObservableCollection<MyVideo>();

        private async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The event also fires with a null item when the selection is cleared, so that case is
            // ignored.
            if (e.SelectedItem == null)
                return;
            try
            {

                // Playback is stopped before the new page opens, so the two never play at once.
                CrossMediaManager.Current.Stop();
                playlist.isFromPlaylist = false;
                // Null if the item is another type. The next line then throws, and the alert below
                // is shown.
                MyPlayer track = e.SelectedItem as MyPlayer;
                circImage22.IsVisible = true;
                circImage22.Source = track.thumbnail11;
                await Navigation.PushModalAsync(new playerPage(track.Link, track.Title1, track.thumbnail11));
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Currently this audio is not allowed to play", "OK");
            }
        }
        /// <summary>
        /// Same flow as Handle_ItemSelected, for spotifyMusics rows. It has no null check, so a
        /// cleared or other-typed selection makes track null, the property read throws, and the
        /// alert is shown.
        /// </summary>
        private async void Handle_ItemSelected12(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                CrossMediaManager.Current.Stop();
                playlist.isFromPlaylist = false;
                spotifyMusics track = e.SelectedItem as spotifyMusics;
                circImage22.IsVisible = true;
                circImage22.Source = track.thumbnail;
                // The false argument pushes the page without animation, unlike the push in
                // Handle_ItemSelected.
                await Navigation.PushModalAsync(new playerPage(track.Link, track.Title, track.thumbnail), false);
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Currently this audio is not allowed to play", "OK");
            }
        }
        /// <summary>
        /// Backs tracks. The setter raises a change notification under this property's name.
        /// </summary>
        public ObservableCollection<MyPlayer> Tracks
        {
            get
            {
                return tracks;
            }
            set
            {
                tracks = value;
                OnPropertyChanged("Tracks");
            }
        }
        public ObservableCollection<spotifyMusics> SpotifyTracks
        {
            get
            {
                return spotifyTracks;
            }
            set
            {
                spotifyTracks = value;
                OnPropertyChanged("SpotifyTracks");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The Tracks and SpotifyTracks
        /// setters call it with their own names.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public searchPage1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// An empty or null search text only shows a note. Otherwise the grid is hidden and emptied
        /// while the lists are cleared and the new search runs.
        /// </summary>
        public async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            if (string.IsNullOrEmpty(textSearch.Text))
            {
                await DisplayAlert("Note", "Please enter some some text", "OK");
                return;
            }
            else
            {
                gridView2.IsVisible = false;
                youtubeVideos.Clear();
                youtubeLinks.Clear();
                tracks.Clear();
                gridView2.ItemsSource = null;
                await getVideos();
                // The grid is shown again even when the search failed, because getVideos catches
                // its own errors.
                gridView2.IsVisible = true;
            }
        }
        /// <summary>
        /// The addresses of the two web APIs: settings from the environment, each defaulting to
        /// the public API.
        /// </summary>
        static string TracksApi => Environment.GetEnvironmentVariable("TRACKS_API") ?? "http://api.soundcloud.com";
        static string VideoApi => Environment.GetEnvironmentVariable("VIDEO_API") ?? "https://www.googleapis.com";
        /// <summary>
        /// Returns at most count items. Any exception, whether from the network, the JSON or a
        /// missing field, is swallowed, so the caller gets the items added before the failure,
        /// possibly none.
        /// </summary>
        public async static Task<ObservableCollection<MyVideo>> SearchYoutube(string query, int count)
        {
            ObservableCollection<MyVideo> videoCollection = new ObservableCollection<MyVideo>();
            try
            {
                var url = VideoApi + "/youtube/v3/search?part=snippet&maxResults={0}&q={1}&key=YOUR_YOUTUBE_API_KEY&pageToken=";
                // The count fills {0}, and the escaped query fills {1}, so spaces and symbols in
                // the query cannot break the URL.
                url = string.Format(url, count, Uri.EscapeDataString(query));
                using (HttpClient client = new HttpClient())
                {
                    // ConfigureAwait(false) lets the rest of this method run off the UI thread.
                    // That works because it touches no UI elements.
                    MyYoutube answer = JsonConvert.DeserializeObject<MyYoutube>(await client.GetStringAsync(url).ConfigureAwait(false));
                    foreach (var item in answer.items)
                    {
                        MyVideo video = new MyVideo();
                        video.VideoId = item.id.videoId;
                        video.Type = 0;
                        video.Publisher = item.snippet.channelTitle;
                        // The published time is parsed and reduced to a year-month-day string,
                        // dropping the time of day.
                        video.Time = DateTime.Parse(item.snippet.publishedAt).ToString("yyyy-MM-dd");
                        video.Title = item.snippet.title;
                        video.Thumbnail = item.snippet.thumbnails.medium.url;

                        videoCollection.Add(video);
                    }
                    return videoCollection;
                }
            }
            catch (Exception)
            {
            }
            return videoCollection;


        }
        protected override void OnAppearing()
        {
            // The back icon is set again each time the page appears, before the base handler runs.
            backImage.Source = "TabIcons/back33.png";
            base.OnAppearing();
        }
        public void OnTapGestureRecognizerTapped111(object sender, EventArgs args)
        {

        }
        /// <summary>
        /// Returns the response body as a string, or null if the request throws.
        /// </summary>
        public async Task<String> GetUserPlayList(String url)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // GetAsync does not throw on an error status, so an error page's body is
                    // returned like any other.
                    var response = await httpClient.GetAsync(url);

                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
                return null;
            }

        }
        public async Task getVideos()
        {
            pbar1.IsRunning = true;
            loadingLabel.IsVisible = true;
            // After the spinner and label are turned on, the method waits 250 ms before the
            // request starts.
            await Task.Delay(250);
            try
            {
                var url = TracksApi + "/tracks.json?q={0}&client_id=YOUR_SOUNDCLOUD_CLIENT_ID&limit=20";
                url = string.Format(url, Uri.EscapeDataString(textSearch.Text));
                var json = await GetUserPlayList(url);
                // A null json from GetUserPlayList, or a body that is not a JSON array, throws
                // here, and the catch below shows the retry alert.
                var results = JsonConvert.DeserializeObject<ObservableCollection<SCPlaylistObject>>(json);
                for (int trackI = 0; trackI < results.Count; trackI++)
                {
                    var track = results[trackI];
                    // Results without artwork get a bundled local icon, so every row has a
                    // thumbnail source.
                    if (track.artwork_url == null)
                    {
                        track.artwork_url = "TabIcons/mp3D.png";
                    }
                    // Each row's Link is the track uri plus the stream path. The genre is stored
                    // in publishedBy.
                    this.Tracks.Add(new MyPlayer { Link = track.uri + "/stream?client_id=YOUR_SOUNDCLOUD_STREAM_CLIENT_ID", Title1 = track.title, publishedBy = track.genre, thumbnail11 = track.artwork_url });
                }
                // Tracks was cleared in the tap handler and refilled above. Assigning it here
                // reattaches the list after its source was set to null.
                gridView2.ItemsSource = Tracks;
                pbar1.IsRunning = false;
                loadingLabel.IsVisible = false;
            }
            catch (Exception)
            {
                // Both indicators are turned off on failure too, so the page never stays in its
                // loading state.
                pbar1.IsRunning = false;
                loadingLabel.IsVisible = false;
                await DisplayAlert("Error", "Try again", "OK");
            }
        }
    }
}
