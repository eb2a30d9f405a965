/*
 * Converts a bound byte array into an image source read from an in-memory stream; values that are
 * not byte arrays give null, and converting back throws.
 */
using System;
using System.IO;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Snow_Music_Player
{
    [Preserve(AllMembers = true)]
    public class ArrayToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            byte[] bmp = value as byte[];
            if (bmp == null)
            {
                return null;
            }
            // A fresh stream is built on every load, so reads never share a position.
            return ImageSource.FromStream(() => { return new MemoryStream(bmp); });
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
