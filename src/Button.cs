/*
 * Inside this namespace, plain Button resolves to this empty Xamarin.Forms.Button subclass.
 */
using Xamarin.Forms;

namespace Snow_Music_Player
{
	public class Button : Xamarin.Forms.Button
	{
        public Button()
		{
		}
	}
}
