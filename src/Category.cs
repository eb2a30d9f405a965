/*
 * Plain data holder pairing a link with a title, with all members kept through linker trimming.
 */
using Xamarin.Forms.Internals;

namespace Snow_Music_Player
{
    [Preserve(AllMembers = true)]

    public class Category
    {
        public string Link { get; set; }
        public string Title { get; set; }
    }
}
