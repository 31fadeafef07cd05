using System.Collections.Generic;
using System.Windows;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.ViewModel;

namespace MELDERIA.TubePipe.Views
{
    /// <summary>
    /// Lógica de interacción para SegmentSelector.xaml
    /// </summary>
    public partial class SegmentSelector : Window
    {
        /// <summary>
        /// Public so the caller can read the view model after the dialog closes.
        /// </summary>
        public SegmentSelectorVM _Model;

        /// <summary>
        /// pipes must not be null, because the view model copies it into an ObservableCollection,
        /// which throws on null.
        /// </summary>
        public SegmentSelector(List<Pipe> pipes)
        {
            InitializeComponent();

            // Inicializa el ViewModel con la lista de pipes
            _Model = new SegmentSelectorVM(pipes);
            DataContext = _Model;
        }

        // Propiedad para recuperar las opciones seleccionadas
        public List<Pipe> SelectedPipes =>
            _Model.SelectAllChecked
                ? new List<Pipe>(_Model.Pipes) // Seleccionar todos los pipes
                : _Model.SelectedPipe != null
                    ? new List<Pipe> { _Model.SelectedPipe } // Seleccionar solo el pipe seleccionado
                    : new List<Pipe>(); // Lista vacía si no se seleccionó nada

        /// <summary>
        /// The caller reads SelectedPipes afterwards. "Select all" wins over the single pick, and
        /// with neither it gets an empty list, never null.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Confirmar selección y cerrar la ventana
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelar y cerrar la ventana
            DialogResult = false;
        }
    }
}
