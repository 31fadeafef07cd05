using System.Windows;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Services;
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

        /// <summary>
        /// Saves what the dialog shows, then closes.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ExportImportService.ExportSettingsJSON(new SettingsM { TableType = _Model.TableType, UseZeroCoordinates = _Model.UseZeroCoordinates });
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelar y cerrar la ventana
            DialogResult = false;
        }
    }
}
