using Xamarin.Forms.Internals;

namespace Snow_Music_Player
{
    /// <summary>
    /// One track of the tracks API answer; the lowercase names are the JSON keys it is read from.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SCPlaylistObject
    {
        public string title { get; set; }
        public string uri { get; set; }
        public string genre { get; set; }
        public string artwork_url { get; set; }
    }
}
