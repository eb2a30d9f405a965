/*
 * A Xamarin.Forms page that lists the device's music library. Tapping refresh checks for storage
 * permission, asks for it if needed, loads songs through the IMusicService dependency and stores
 * them in MainPage.librarySongs, which the list binds to and OnAppearing reuses on later visits.
 * Typing in the search bar filters that shared collection by title. Selecting a song stops current
 * playback and opens a player page modally, and tapping a song's image copies it into both
 * MainPage.playList and this page's static playList.
 */
using Plugin.MediaManager;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Snow_Music_Player.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Snow_Music_Player
{
    public partial class library : ContentPage
    {
        /// <summary>
        /// Starts empty, so if permission is never granted, refresh publishes this empty collection
        /// to MainPage.librarySongs.
        /// </summary>
        ObservableCollection<LibrarySongs> songs = new ObservableCollection<LibrarySongs>();
        /// <summary>
        /// Static, so songs added here outlive any single instance of the page.
        /// </summary>
        public static ObservableCollection<playListsongs> playList = new ObservableCollection<playListsongs>();
        public library()
        {
            InitializeComponent();
        }

        private async void refresh_clicked(object sender, EventArgs e)
        {
            await DisplayAlert("Note","Loading time depends number of musics present in your library","OK");
            loadingLabel.IsVisible = true;
            await Task.Delay(250);
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    await DisplayAlert("Need Permission", "This app need storage permission", "OK");
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                // The request result replaces status, so the checks below act on the user's answer
                // rather than the earlier check.
                status = results[Permission.Storage];

            }

            if (status == PermissionStatus.Granted)
            {
                songs = DependencyService.Get<IMusicService>().getmusics();
            }
            else if (status != PermissionStatus.Unknown)
            {
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");
            }
            loadingLabel.IsVisible = false;
            searchBar.IsVisible = true;
            MainPage.librarySongs =songs;
            gridView2.ItemsSource = MainPage.librarySongs;
        }
        protected override void OnAppearing()
        {
            backImage.Source = "TabIcons/back33.png";
            // An empty shared library is skipped, so coming back to the page shows songs loaded
            // earlier without another refresh.
            if (MainPage.librarySongs.Count != 0)
            {
                gridView2.ItemsSource = MainPage.librarySongs;
            }
            base.OnAppearing();
        }
        void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, so there is no song to play.
            if (e.SelectedItem == null)
                return;
            CrossMediaManager.Current.Stop();
            playlist.isFromPlaylist = false;
            var song = e.SelectedItem as LibrarySongs;
            Navigation.PushModalAsync(new playerPage1(song.path, song.Title, song.thumbnail,song.artPath));
        }

        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            gridView2.BeginRefresh();
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
                gridView2.ItemsSource = MainPage.librarySongs;
            else
                gridView2.ItemsSource = MainPage.librarySongs.Where(i => i.Title.Contains(e.NewTextValue));
            gridView2.EndRefresh();
        }
        public async  void OnTapGestureRecognizerTapped1(object sender, EventArgs args)
        {
            // The tapped image's BindingContext is the LibrarySongs item of its row.
            LibrarySongs selectedItem = (sender as Image).BindingContext as LibrarySongs;
            MainPage.playList.Add(new playListsongs
            {
                Id = selectedItem.Id,
                thumbnail11 = selectedItem.thumbnail,
                Title111 = selectedItem.Title,
                path = selectedItem.path,
                artPath = selectedItem.artPath
            });
            // A second, separate playListsongs object with the same values goes into this page's
            // static list.
            playList.Add(new playListsongs
            {
                Id = selectedItem.Id,
                thumbnail11 = selectedItem.thumbnail,
                Title111 = selectedItem.Title,
                path = selectedItem.path,
                artPath = selectedItem.artPath
            });
            await DisplayAlert("", "Added to My Playlist", "OK");
        }
        public void OnTapGestureRecognizerTapped111(object sender, EventArgs args)
        {
           
        }
    }
}
