// Does what the phone's activity does: starts Forms, creates the real App and loads it; then
// prints what is on screen.
using System;
using System.Linq;
using Snow_Music_Player;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

Forms.Init();
var app = new App();
new FormsAppCompatActivity().LoadApplication(app);

var root = (MasterDetailPage)app.MainPage;
Console.WriteLine("Side menu: " + root.Master.Title);
var menu = ((Grid)((ContentPage)root.Master).Content).Children.OfType<StackLayout>().Single();
foreach (Xamarin.Forms.Button entry in menu.Children)
{
    Console.WriteLine("  " + entry.Text);
}
Console.WriteLine("Page shown: " + ((NavigationPage)root.Detail).CurrentPage.Title);
