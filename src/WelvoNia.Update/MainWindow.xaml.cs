/*
 * Once the window has rendered, runs the client install or update on a background task so the UI
 * stays responsive, then shuts the application down when that work returns.
 */
using System.Windows;
using WelvoNia.Update.Models;

namespace WelvoNia.Update
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private async void StartInstalling()
        {
            Directory.CreateDirectory("./Logs");
            Updater updater = new Updater();
            await Task.Run(() => { updater.InstallClient(); });
            App.Current.Shutdown();
        }

        private void MainWindow_OnContentRendered(object sender, EventArgs e)
        {
            StartInstalling();
        }
    }
}
