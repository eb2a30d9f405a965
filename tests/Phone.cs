using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.MediaManager;
using Plugin.Permissions;
using Snow_Music_Player;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the real App on the stand-in phone, with a fresh media player, permission dialog and
    // music folder, the app's lists as at a fresh start and the APIs pointed at the stand-in
    // server, and reads the alerts it prints.
    static class Phone
    {
        static readonly StringWriter screen = new StringWriter();
        public static readonly MusicApi Api = MusicApi.Start(FreePort());

        public static App Start()
        {
            Forms.Init();
            CrossMediaManager.Current = new MediaManager();
            CrossPermissions.Current = new Permissions();
            // A new HOME gives each test an empty music folder, and with it an empty library and
            // Downloads folder.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
            Environment.SetEnvironmentVariable("TRACKS_API", Api.Address);
            Environment.SetEnvironmentVariable("VIDEO_API", Api.Address);
            screen.GetStringBuilder().Clear();
            Console.SetOut(TextWriter.Synchronized(screen));
            MainPage.downloadedSongs = new ObservableCollection<downloadedsongs>();
            MainPage.librarySongs = new ObservableCollection<LibrarySongs>();
            MainPage.playList = new ObservableCollection<playListsongs>();
            library.playList = new ObservableCollection<playListsongs>();
            var app = new App();
            new FormsAppCompatActivity().LoadApplication(app);
            return app;
        }

        public static Page Open(App app, string entry)
        {
            var root = (MasterDetailPage)app.MainPage;
            var menu = ((Grid)((ContentPage)root.Master).Content).Children.OfType<StackLayout>().Single();
            // The menu is opened first so a test can check that the click closes it.
            root.IsPresented = true;
            ((IButtonController)menu.Children.OfType<Xamarin.Forms.Button>().Single(b => b.Text == entry)).SendClicked();
            return ((NavigationPage)root.Detail).CurrentPage;
        }

        public static T Find<T>(Page page, string name) => page.FindByName<T>(name);

        public static void Tap(View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);

        public static void Refresh(Page page) => ((IMenuItemController)page.ToolbarItems[0]).Activate();

        // The view of a list's row, made from its template as the renderer would.
        public static Grid Row(ListView list, int index) => (Grid)((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index]).View;

        public static Page Modal(App app) => app.MainPage.Navigation.ModalStack.LastOrDefault();

        public static string Music => Environment.GetFolderPath(Environment.SpecialFolder.MyMusic, Environment.SpecialFolderOption.DoNotVerify);

        public static bool Alerted(string text) => screen.ToString().Contains(text);

        public static void Until(Func<bool> condition)
        {
            // Polls up to 200 times at 50 ms, about ten seconds in all, then asserts once more so
            // that a timeout fails the test.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is released at once so the server
            // can take it.
            var socket = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            socket.Start();
            int port = ((System.Net.IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
