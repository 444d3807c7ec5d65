/*
 * Entry point that creates the WPF application, makes Window1.xaml the start window and runs it.
 */
namespace DatabaseConverter
{
    public class App : System.Windows.Application
    {
        #region ' Application Startup '
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            DatabaseConverter.App app = new DatabaseConverter.App();
            app.InitializeComponent();
            // Run blocks until the application shuts down, by default when its last window closes.
            app.Run();
        }
        #endregion 
    }
}
