/*
 * Extends the Xamarin.Forms slider with touch-down and touch-up events, which are raised through
 * public delegate fields.
 */
using System;
using Xamarin.Forms;

namespace Snow_Music_Player
{
    public class Slider1 : Slider
    {
        public event EventHandler TouchDown;
        public event EventHandler TouchUp;
        public EventHandler TouchDownEvent;
        public EventHandler TouchUpEvent;
        public Slider1()
        {
            // The delegates ignore their own arguments and raise the event with this slider and
            // EventArgs.Empty. Nothing happens when there are no subscribers.
            TouchDownEvent = (sender, args) => TouchDown?.Invoke(this,EventArgs.Empty);
            TouchUpEvent = (sender, args) => TouchUp?.Invoke(this, EventArgs.Empty);
        
        }
    }
}
