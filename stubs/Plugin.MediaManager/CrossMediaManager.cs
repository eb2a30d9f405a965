// Stand-in for the MediaManager plug-in and the phone's media player, which these machines lack.
// It keeps the file loaded, its status and position, and the notification shown. It plays no
// sound: where the device would report progress or the end of a track, ReportProgress and
// ReportFinished raise the plug-in's events.
using System;
using System.Threading.Tasks;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager.Abstractions.Enums;
using Plugin.MediaManager.Abstractions.EventArguments;
using Plugin.MediaManager.Abstractions.Implementations;

namespace Plugin.MediaManager.Abstractions.Enums
{
    public enum MediaFileType { Audio }

    public enum ResourceAvailability { Remote }

    /// <summary>
    /// Only three statuses exist in this stub. The plug-in's own enum also has states such as
    /// Loading, Buffering and Failed, which the stub never reports.
    /// </summary>
    public enum MediaPlayerStatus { Stopped, Paused, Playing }
}

namespace Plugin.MediaManager.Abstractions.Implementations
{
    public class MediaFile
    {
        public MediaFileType Type { get; set; }
        public ResourceAvailability Availability { get; set; }
        public string Url { get; set; }
        public MediaFileMetadata Metadata { get; set; } = new MediaFileMetadata();
    }

    public class MediaFileMetadata
    {
        public string Title { get; set; }
        public string DisplayIconUri { get; set; }
    }
}

namespace Plugin.MediaManager.Abstractions.EventArguments
{
    public class PlayingChangedEventArgs : EventArgs
    {
        public TimeSpan Position { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class MediaFinishedEventArgs : EventArgs
    {
    }
}

namespace Plugin.MediaManager.Abstractions
{
    public class PlaybackController
    {
        readonly MediaManager player;

        public PlaybackController(MediaManager player)
        {
            this.player = player;
        }

        public Task PlayPause()
        {
            player.Status = player.Status == MediaPlayerStatus.Playing ? MediaPlayerStatus.Paused : MediaPlayerStatus.Playing;
            return Task.CompletedTask;
        }
    }

    public class MediaNotificationManager
    {
        public MediaFile File { get; private set; }
        public MediaPlayerStatus Status { get; private set; }

        public void StartNotification(MediaFile file)
        {
            File = file;
        }

        public void UpdateNotifications(MediaFile file, MediaPlayerStatus status)
        {
            File = file;
            Status = status;
        }
    }
}

namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
        public static MediaManager Current { get; set; } = new MediaManager();
    }

    public class MediaManager
    {
        public MediaFile File { get; private set; }
        public MediaPlayerStatus Status { get; set; }
        public TimeSpan Position { get; private set; }
        public PlaybackController PlaybackController { get; }
        public MediaNotificationManager MediaNotificationManager { get; } = new MediaNotificationManager();

        public event EventHandler<PlayingChangedEventArgs> PlayingChanged;
        public event EventHandler<MediaFinishedEventArgs> MediaFinished;

        public MediaManager()
        {
            PlaybackController = new PlaybackController(this);
        }

        public Task Play(string url)
        {
            return Play(new MediaFile { Url = url });
        }

        public Task Play(MediaFile file)
        {
            File = file;
            Position = TimeSpan.Zero;
            Status = MediaPlayerStatus.Playing;
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            Position = TimeSpan.Zero;
            Status = MediaPlayerStatus.Stopped;
            return Task.CompletedTask;
        }

        public Task Seek(TimeSpan position)
        {
            Position = position;
            return Task.CompletedTask;
        }

        public void ReportProgress(TimeSpan position, TimeSpan duration)
        {
            Position = position;
            PlayingChanged?.Invoke(this, new PlayingChangedEventArgs { Position = position, Duration = duration });
        }

        public void ReportFinished()
        {
            Status = MediaPlayerStatus.Stopped;
            MediaFinished?.Invoke(this, new MediaFinishedEventArgs());
        }
    }
}
