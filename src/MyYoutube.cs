using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Snow_Music_Player
{
    /// <summary>
    /// The video search answer, with only the parts SearchYoutube reads; Id and Medium are in
    /// MyVideos.cs.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MyYoutube
    {
        public List<Item> items { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class Item
    {
        public Id id { get; set; }
        public Snippet snippet { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class Snippet
    {
        public string publishedAt { get; set; }
        public string title { get; set; }
        public string channelTitle { get; set; }
        public Thumbnails thumbnails { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class Thumbnails
    {
        public Medium medium { get; set; }
    }
}
