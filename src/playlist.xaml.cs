/*
 * Shows a playlist in a list view and opens the chosen song in the player. The page reads and
 * replaces the static lists `MainPage.playList` and `library.playList`. Removing a song takes the
 * same position out of both lists, so they must stay in matching order. Selecting a song stops
 * playback and sets `isFromPlaylist` before the player opens.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.MediaManager;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace Snow_Music_Player
{	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class playlist : ContentPage
	{
        /// <summary>
        /// Set to true just before a song from this page opens in the player; nothing on this page
        /// sets it back to false.
        /// </summary>
        public static bool isFromPlaylist;
        /// <summary>
        /// The sender is the tapped Image, whose BindingContext is that row's song.
        /// </summary>
        public void OnTapGestureRecognizerTapped1111(object sender, EventArgs args)
        {
            var item = sender as Image;

            // The index is found in the displayed collection and the song removed from both
            // playlists, which hold the songs in the same order.
            var index = (gridView2.ItemsSource as ObservableCollection<playListsongs>).IndexOf(item.BindingContext as playListsongs);
            // If the song is not in the displayed collection, IndexOf gives -1 and RemoveAt
            // throws.
            library.playList.RemoveAt(index);
            MainPage.playList.RemoveAt(index);
            // After a removal the view shows `library.playList`, whichever list it showed before.
            gridView2.ItemsSource = library.playList;

        }

        private void refresh_clicked(object sender, EventArgs e)
        {
            // A copy, so that the library's later additions go to each list once.
            MainPage.playList = new ObservableCollection<playListsongs>(library.playList);

            gridView2.ItemsSource = MainPage.playList;

        }


        public playlist()
        {   
            InitializeComponent ();
        }




        protected override void OnAppearing()
        {
            backImage.Source = "TabIcons/back33.png";
            // With an empty list the view keeps whatever source it already had.
            if (MainPage.playList.Count != 0)
            {

                gridView2.ItemsSource = MainPage.playList;

            }

            base.OnAppearing();
        }


        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing a selection raises this event again with a null item, which is ignored.
            if (e.SelectedItem == null)
                return;
            CrossMediaManager.Current.Stop();
            isFromPlaylist = true;
            var item = e.SelectedItem as playListsongs;
            var index = (gridView2.ItemsSource as ObservableCollection<playListsongs>).IndexOf(e.SelectedItem as playListsongs);
            // The title passed on has the row index appended, so "Song" at index 2 becomes
            // "Song2".
            Navigation.PushModalAsync(new playerPage1(item.path, item.Title111 + index.ToString(),item.thumbnail11,item.artPath));
        }



        public void OnTapGestureRecognizerTapped111(object sender, EventArgs args)
        {
        }

    }
    /// <summary>
    /// Row model bound to the playlist view; the thumbnail is kept as raw image bytes.
    /// </summary>
    public class playListsongs
    {
        public String Id { get; set; }
        public String Artist { get; set; }
        public byte[] thumbnail11 { get; set; }
        public String Title111 { get; set; }
        public String path { get; set; }
        public String artPath { get; set; }

    }
}
