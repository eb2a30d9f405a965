/*
 * Empty ContentView subclass; its constructor adds no content or behaviour.
 */
using Xamarin.Forms;

namespace Snow_Music_Player
{
    public class AdmobBannerView : ContentView
    {
        public AdmobBannerView()
        {
        }
    }
}
