/*
 * Opens a player page for one track and drives the shared CrossMediaManager player from it. When
 * playlist.isFromPlaylist is set, the constructor finds the chosen entry in library.playList and
 * plays entries by index, with previous and next buttons and auto-advance when a track finishes.
 * Otherwise it plays url as a remote audio file and starts the media notification. In both cases
 * it then hooks a PlayingChanged handler that moves ProgressBar and shows the track length, while
 * the touch handlers pause those updates during a drag and seek on release.
 */
using System;
using System.IO;
using System.Linq;
using Plugin.MediaManager;
using Plugin.MediaManager.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.MediaManager.Abstractions.Enums;
using Plugin.MediaManager.Abstractions.EventArguments;
using Plugin.MediaManager.Abstractions.Implementations;

namespace Snow_Music_Player
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class playerPage1 : ContentPage
    {
        /// <summary>
        /// Used only to pick one of the five artwork images when the page is built.
        /// </summary>
        Random rand = new Random();
        /// <summary>
        /// True from touch down to touch up; while set, PlayingChanged leaves ProgressBar.Value
        /// alone so playback does not pull it away from the user's drag.
        /// </summary>
        bool istouchDown;
        /// <summary>
        /// Latest ProgressBar value from ValueChanged, in seconds because Maximum is set from the
        /// duration in seconds; used as the seek target on release.
        /// </summary>
        double sliderValue;
        /// <summary>
        /// Its parity picks the play/pause icon. It starts at 1 because the page opens playing with
        /// the pause icon shown.
        /// </summary>
        int count=1;
        // The handlers the last player page put on the shared player. The next player page takes
        // them off, so a closed page neither follows playback nor moves on through its playlist.
        internal static EventHandler<PlayingChangedEventArgs> playingChanged;
        internal static EventHandler<MediaFinishedEventArgs> mediaFinished;

        public playerPage1 (string url, string title, byte[] image, string artPath)
		{
			InitializeComponent ();
            // On the first page both fields are still null, and removing a null handler does
            // nothing. This removal must come before this page stores and adds its own handlers
            // below.
            CrossMediaManager.Current.PlayingChanged -= playingChanged;
            CrossMediaManager.Current.MediaFinished -= mediaFinished;
           
            try
            {
                btn1.Image = "TabIcons/pause22.png";
                
                // Next(1, 6) excludes its upper bound, so it returns 1 to 5 and the default branch
                // is never taken.
                switch (rand.Next(1,6))
                {
                    case 1: artWork.Source = "TabIcons/a1.jpg";
                        break;
                    case 2: artWork.Source = "TabIcons/a2.jpg";
                        break;
                    case 3: artWork.Source = "TabIcons/a3.jpg";
                        break;
                    case 4: artWork.Source = "TabIcons/a4.jpg";
                        break;
                    case 5: artWork.Source = "TabIcons/a5.jpg";
                        break;
                    default:
                        break;
                }
                if (playlist.isFromPlaylist)
                {
                    // The playlist appends the row index to the title, so the entry whose title
                    // and index make up title is the one chosen. When none does, First throws,
                    // and the outer catch then shows the "Try again" alert.
                    int j = Enumerable.Range(0, library.playList.Count).First(i => library.playList[i].Title111 + i == title);

                    btn2.IsVisible = true;
                    btn3.IsVisible = true;
                    
                    // The lambda builds a fresh MemoryStream over the entry's bytes each time the
                    // image source is loaded.
                    circImage.Source = ImageSource.FromStream(() => { return new MemoryStream(library.playList[j].thumbnail11); });

                    // Stopping first ends whatever the shared player was already playing before
                    // the chosen entry starts.
                    CrossMediaManager.Current.Stop();
                    CrossMediaManager.Current.Play(library.playList[j].path);

                    // j is captured by this handler and by both button handlers, so all three move
                    // the same position. Going past the last entry wraps to 0. For example, with 4
                    // entries, finishing index 3 plays index 0.
                    CrossMediaManager.Current.MediaFinished += mediaFinished = (object sender, MediaFinishedEventArgs args) => {
                        
                        j++;
                        if (j>=library.playList.Count)
                        {
                            j = 0;
                        }

                        CrossMediaManager.Current.Stop();
                        CrossMediaManager.Current.Play(library.playList[j].path);

                        circImage.Source = ImageSource.FromStream(() => { return new MemoryStream(library.playList[j].thumbnail11); });
                    };

                    // Previous clamps at the start instead of wrapping. At j = 0, j becomes -1 and
                    // is reset to 0, so the first entry plays again from the beginning.
                    btn2.Clicked += (object sender, EventArgs e) =>
                    {
                        CrossMediaManager.Current.Stop();
                        j--;
                        if (j<=0)
                        {
                            j = 0;
                        }

                        circImage.Source = ImageSource.FromStream(() => { return new MemoryStream(library.playList[j].thumbnail11); });
                        CrossMediaManager.Current.Play(library.playList[j].path);
                    };

                    // Next wraps the same way the finish handler does, so with 4 entries, pressing
                    // it at index 3 plays index 0.
                    btn3.Clicked += (object sender, EventArgs e) =>
                    {
                        CrossMediaManager.Current.Stop();
                        j++;
                        if (j >= library.playList.Count)
                        {
                            j = 0;
                        }

                        circImage.Source = ImageSource.FromStream(() => { return new MemoryStream(library.playList[j].thumbnail11); });
                        CrossMediaManager.Current.Play(library.playList[j].path);
                    };
                }
                else
                {
                    // A single track has no neighbours to step to, so both step buttons are
                    // hidden.
                    btn2.IsVisible = false;
                    btn3.IsVisible = false;

                    if (image == null)
                    {
                        circImage.Source = "TabIcons/defImage.png";
                    }
                    else
                    {
                        circImage.Source = ImageSource.FromStream(() => { return new MemoryStream(image); });
                    }

                    // When artPath is null, the notification falls back to the default image
                    // instead.
                    if (artPath != null)
                    {
                        var file = new MediaFile
                        {
                            Type = MediaFileType.Audio,
                            Availability = ResourceAvailability.Remote,
                            Url = url,
                            Metadata = new MediaFileMetadata()
                            {
                                Title = title,
                                DisplayIconUri = artPath
                            }
                        };
                        CrossMediaManager.Current.Stop();
                        CrossMediaManager.Current.Play(file);
                        // The notification is started for the file first and then updated with the
                        // Playing status, matching the Play call just made.
                        CrossMediaManager.Current.MediaNotificationManager.StartNotification(file);
                        CrossMediaManager.Current.MediaNotificationManager.UpdateNotifications(file, MediaPlayerStatus.Playing);
                    }
                    else
                    {
                        var file = new MediaFile
                        {
                            Type = MediaFileType.Audio,
                            Availability = ResourceAvailability.Remote,
                            Url = url,
                            Metadata = new MediaFileMetadata()
                            {
                                Title = title,
                                DisplayIconUri = "TabIcons/defImage.png"
                            }
                        };
                        CrossMediaManager.Current.Stop();
                        CrossMediaManager.Current.Play(file);
                        CrossMediaManager.Current.MediaNotificationManager.StartNotification(file);
                        CrossMediaManager.Current.MediaNotificationManager.UpdateNotifications(file, MediaPlayerStatus.Playing);
                    }
                }
                
                // ProgressBar starts at 0 until the first PlayingChanged event sets its range and
                // position.
                ProgressBar.Value = 0;

                try
                {
                    CrossMediaManager.Current.PlayingChanged += playingChanged = (object sender, PlayingChangedEventArgs e) =>
                    {
                        try
                        {
                            // The range is reset on every event from the current duration, so it
                            // follows whichever track is playing after a skip or auto-advance.
                            ProgressBar.Maximum = e.Duration.TotalSeconds;
                            ProgressBar.Minimum = 0;

                            if (istouchDown == false)
                            {
                                ProgressBar.Value = e.Position.TotalSeconds;
                            }

                            // The seconds are padded to two digits. For example, 185 s gives m = 3
                            // and s = 5, which shows as "3:05".
                            int s = (int)(e.Duration.TotalSeconds % 60.0);
                            int m = (int)(e.Duration.TotalSeconds / 60.0);
                            Duration.Text = m.ToString() + ":" + s.ToString("00");
                        }
                        catch(Exception)
                        {
                        }
                    };
                }
                catch(Exception)
                {
                    
                }
            }
            catch(Exception)
            {
                // Any exception during setup ends here, including the no-match case of First. The
                // alert is not awaited, so the constructor returns while it shows.
                DisplayAlert("", "Try again", "OK");
            }
		}

        private void Handle_TouchDown(object sender, EventArgs e)
        {
            istouchDown = true;
        }

        private void Handle_TouchUp(object sender, EventArgs e)
        {
            // Seeks once, on release, to the last value ValueChanged recorded, rather than on
            // every value change during the drag.
            CrossMediaManager.Current.Seek(System.TimeSpan.FromSeconds(sliderValue));
            istouchDown = false;
        }

        private void Handle_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            sliderValue = e.NewValue;
        }

        private void PlayClicked(object sender, EventArgs e)
        {
            // The icon shows the state that follows the toggle. With count = 1 (odd), the first
            // press shows the play icon as PlayPause pauses. At count = 2 (even), the next press
            // shows the pause icon again.
            if (count % 2 == 0)
            {
                btn1.Image = "TabIcons/pause22.png";
            }
            else
                btn1.Image = "TabIcons/play22.png";

            count += 1;
            CrossMediaManager.Current.PlaybackController.PlayPause();
            
        }
       
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
