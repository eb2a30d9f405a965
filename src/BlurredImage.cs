/*
 * Image subclass with an empty constructor, adding nothing to Image.
 */
using Xamarin.Forms;

namespace Snow_Music_Player
{
    public class BlurredImage : Image
    {
        public BlurredImage()
        {
        }
    }
}
