/*
 * Page that lists the songs on the device. A refresh first checks storage permission and requests
 * it if needed. It then fills the list from a platform service and stores the result in the static
 * MainPage.downloadedSongs, which OnAppearing reuses. Selecting a song stops the current playback
 * and opens the player page modally.
 */
using Plugin.MediaManager;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Snow_Music_Player.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Snow_Music_Player
{
	[XamlCompilation (XamlCompilationOptions.Compile)]

	public partial class downloads : ContentPage
	{
        /// <summary>
        /// A denied or unknown status leaves songs as an empty collection, so the refresh clears
        /// both the list and the shared copy.
        /// </summary>
        private async void refresh_clicked(object sender, EventArgs e)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                // The rationale alert is shown before the system request, not instead of it.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    await DisplayAlert("Need Permission", "This app need storage permission", "OK");
                }


                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                // Status takes the request's result for storage, so the checks below see the
                // user's answer.
                status = results[Permission.Storage];

            }
            ObservableCollection<downloadedsongs> songs = new ObservableCollection<downloadedsongs>();

            if (status == PermissionStatus.Granted)
            {
                songs = DependencyService.Get<Idownloads>().getdownloads();


            }
            else if (status != PermissionStatus.Unknown)
            {
                // An Unknown status skips this alert; only the other non-granted statuses reach
                // here.
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");

            }
            // The static copy lets OnAppearing restore this list when the page is shown again.
            MainPage.downloadedSongs = songs;
            gridView2.ItemsSource = songs;
        }
        public downloads()
		{
			InitializeComponent ();

		}
        protected override void OnAppearing()
        {
            backImage.Source = "TabIcons/back33.png";
            // MainPage.downloadedSongs must not be null here; when it is empty, the current list is
            // kept.
            if (MainPage.downloadedSongs.Count!=0)
            {
                gridView2.ItemsSource = MainPage.downloadedSongs;
            }
            base.OnAppearing();
        }
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            CrossMediaManager.Current.Stop();
            // Resets the static playlist flag before the player page is created on the next lines.
            playlist.isFromPlaylist = false;
            downloadedsongs song = e.SelectedItem as downloadedsongs;
            Navigation.PushModalAsync(new playerPage1(song.path, song.Title, null, null));

        }

        public void OnTapGestureRecognizerTapped111(object sender, EventArgs args)
        {

        }
    }
}
