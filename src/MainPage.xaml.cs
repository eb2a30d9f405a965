/*
 * Builds the main page, sets its two images from bundled asset paths and binds it to the
 * navigation view model, while holding three app-wide song collections.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Plugin.MediaManager.Abstractions;

namespace Snow_Music_Player
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Static, so all pages share these lists; observable, so bound views update when they
        /// change.
        /// </summary>
        public static ObservableCollection<downloadedsongs> downloadedSongs = new ObservableCollection<downloadedsongs> { };
        public static ObservableCollection<LibrarySongs> librarySongs = new ObservableCollection<LibrarySongs> { };
        public static ObservableCollection<playListsongs> playList = new ObservableCollection<playListsongs> { };
        public MainPage()
        {
            InitializeComponent();
            backImage.Source = "TabIcons/ty22.jpg";
            circImage.Source = "TabIcons/gh.png";
            BindingContext = new MasterViewModel();
        }
    }
  
}
