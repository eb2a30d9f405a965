/*
 * Streams a remote audio file as soon as the page is built, and shows its title, the caller's
 * image and a random local artwork picture. A PlayingChanged handler fills the progress slider and
 * the duration label, and it pauses position updates while the slider is being dragged. The
 * handler is also kept in playerPage1.playingChanged so that a later page can detach it. The play
 * and stop buttons keep the icon in step through the parity of count, and a tap downloads the song
 * through the Idownloads service after a storage permission check.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Snow_Music_Player.Services;
using Plugin.MediaManager.Abstractions.Enums;
using Plugin.MediaManager.Abstractions.Implementations;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager;
using Plugin.MediaManager.Abstractions.EventArguments;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Snow_Music_Player
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class playerPage : ContentPage
    {
        /// <summary>
        /// Last value reported by the slider; Handle_TouchUp reads it to seek once the drag ends.
        /// </summary>
        double sliderValue;
        /// <summary>
        /// True while the slider is held, so the PlayingChanged handler leaves ProgressBar.Value
        /// alone and playback updates don't pull the thumb away mid-drag.
        /// </summary>
        bool istouchDown = false;
        /// <summary>
        /// The url and title are kept from the constructor for the download in
        /// OnTapGestureRecognizerTapped.
        /// </summary>
        string downloadUrl;
        string downloadTitle;
        void Handle_ValueChanged(object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            sliderValue = e.NewValue;
        }

        void Handle_TouchDown(object sender, EventArgs e)
        {
            istouchDown = true;
        }

        void Handle_TouchUp(object sender, EventArgs e)
        {
            // Seeks to the slider's last value. The slider range is set in seconds, so
            // sliderValue is treated as seconds here.
            CrossMediaManager.Current.Seek(TimeSpan.FromSeconds(sliderValue));
            istouchDown = false;
        }

        Random rand = new Random();
        /// <summary>
        /// Odd means the next tap shows the play icon. It starts at 1 because the constructor
        /// begins playback with the pause icon, so the first tap sets play and makes count 2.
        /// </summary>
        int count = 1;
        public playerPage(string url, string title, string imageUrl)
        {
            InitializeComponent();
            // Detaches handlers left in playerPage1 by an earlier page before this page subscribes
            // its own, so a new page doesn't leave an old handler running on the shared
            // CrossMediaManager.Current.
            CrossMediaManager.Current.PlayingChanged -= playerPage1.playingChanged;
            CrossMediaManager.Current.MediaFinished -= playerPage1.mediaFinished;
            try
            {
                btn1.Image = "TabIcons/pause22.png";
                titleText.Text = title;
                // Next(1, 6) excludes its upper bound, so the number is always 1 to 5 and the
                // default case is never reached.
                switch (rand.Next(1, 6))
                {
                    case 1:
                        artWork.Source = "TabIcons/a1.jpg";
                        break;
                    case 2:
                        artWork.Source = "TabIcons/a2.jpg";
                        break;
                    case 3:
                        artWork.Source = "TabIcons/a3.jpg";
                        break;
                    case 4:
                        artWork.Source = "TabIcons/a4.jpg";
                        break;
                    case 5:
                        artWork.Source = "TabIcons/a5.jpg";
                        break;
                    default:
                        break;
                }
                circImage.Source = imageUrl;
                downloadUrl = url;
                downloadTitle = title;
                var file = new MediaFile
                {
                    Type = MediaFileType.Audio,
                    Availability = ResourceAvailability.Remote,
                    Url = url,
                    Metadata = new MediaFileMetadata
                    {
                        Title = title,
                        DisplayIconUri = imageUrl
                    }
                };

                // The same MediaFile object drives playback and the media notification, which is
                // marked Playing right away.
                CrossMediaManager.Current.Play(file);
                CrossMediaManager.Current.MediaNotificationManager.StartNotification(file);
                CrossMediaManager.Current.MediaNotificationManager.UpdateNotifications(file, MediaPlayerStatus.Playing);

                // Assigning the lambda inside the += expression subscribes it and also keeps a
                // reference to it, so the next page's constructor can remove it.
                CrossMediaManager.Current.PlayingChanged += playerPage1.playingChanged = (sender, e) =>
                {
                    try
                    {
                        // The range is reset on every event and is in seconds, which matches the
                        // seconds-based seek in Handle_TouchUp.
                        ProgressBar.Maximum = e.Duration.TotalSeconds;
                        ProgressBar.Minimum = 0;
                        if (istouchDown == false)
                        {
                            ProgressBar.Value = e.Position.TotalSeconds;
                        }
                        // For example, 125.7 seconds gives minute 2 and second 5, shown as "2:05".
                        int second = Convert.ToInt32(Math.Floor(e.Duration.TotalSeconds % 60));
                        int minute = Convert.ToInt32(Math.Floor(e.Duration.TotalSeconds / 60));
                        Duration.Text = minute.ToString() + ":" + second.ToString("00");
                    }
                    catch (Exception)
                    {
                    }
                };
            }
            catch (Exception)
            {
                // Any exception in the setup above ends here; if it is thrown before the
                // subscription, the progress and duration never update.
                DisplayAlert("", "Try again", "OK");
            }
        }

        public void setImage()
        {
            
        }

        void PlayClicked(object sender, EventArgs e)
        {
            if (count % 2 == 0)
            {
                btn1.Image = "TabIcons/pause22.png";
            }
            else
            {
                btn1.Image = "TabIcons/play22.png";
            }
            count++;
            // The icon flips without asking the player for its real state, so it is correct only
            // while count stays in step with PlayPause.
            CrossMediaManager.Current.PlaybackController.PlayPause();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        public async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                // The rationale alert is shown only when the platform says so, and the permission
                // request follows in both cases.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    await DisplayAlert("Need Permission", "This app need storage permission", "OK");
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                // The result is read by its Storage key, since that is the only permission
                // requested.
                status = results[Permission.Storage];
            }

            if (status == PermissionStatus.Granted)
            {
                // The download runs through the platform service registered for Idownloads, using
                // the url and title saved by the constructor.
                DependencyService.Get<Idownloads>().DownloadSongs(downloadUrl, downloadTitle);
                await DisplayAlert("", "Downloading..", "OK");
            }
            else if (status != PermissionStatus.Unknown)
            {
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");
            }
        }
        void StopClicked(object sender, EventArgs e)
        {
            CrossMediaManager.Current.Stop();
            // The next tap starts playback again, so the icon shows play and that tap shows pause.
            count = 2;
            btn1.Image = "TabIcons/play22.png";
        }

    }
}
