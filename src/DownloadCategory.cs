/*
 * Data holder for a link, a title and a string creation field, all kept through linker trimming.
 */
using Xamarin.Forms.Internals;

namespace Snow_Music_Player
{
    [Preserve(AllMembers = true)]
    public class DownloadCategory
    {
        public string Link { get; set; }
        public string Title { get; set; }
        public string createD { get; set; }
    }
}
