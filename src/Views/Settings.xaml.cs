using System.Windows;
using MELDERIA.TubePipe.ViewModel;

namespace MELDERIA.TubePipe.Views
{
    /// <summary>
    /// Lógica de interacción para Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        /// <summary>
        /// Public so the caller can read the chosen settings after the dialog closes.
        /// </summary>
        public SettingsVM _Model;
        
        /// <summary>
        /// The view model reads the saved settings in its constructor.
        /// </summary>
        public Settings()
        {
            InitializeComponent();

            // Inicializa el ViewModel
            _Model = new SettingsVM();
            DataContext = _Model;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelar y cerrar la ventana
            DialogResult = false;
        }
    }
}
