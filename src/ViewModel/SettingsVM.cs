/*
 * Backs the settings dialog: it offers two table types, loads saved settings through
 * ExportImportService, and keeps a preview image and an enabled flag in step with the chosen type.
 * Setting TableType refreshes SelectedTableImage and raises two change notifications, while
 * UseZeroEnabled is worked out from the current type on every read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Services;

namespace MELDERIA.TubePipe.ViewModel
{
    public class SettingsVM : INotifyPropertyChanged
    {
        private string tableType;
        private ObservableCollection<string> tableTypes;
        private ImageSource selectedTableImage;
        private bool useZeroCoordinates;

        public SettingsVM()
        {
            SettingsM settingsM = ExportImportService.ImportSettingsJSON();
            TableTypes = new ObservableCollection<string>
            {
                TemplateFactory.GetString(959),
                TemplateFactory.GetString(774)
            };
            // With saved settings, a stored type missing from the list is ignored, so TableType
            // stays null while UseZeroCoordinates is still taken from the file; without saved
            // settings, the first type is chosen.
            if (settingsM != null)
            {
                if (TableTypes.Contains(settingsM.TableType))
                {
                    TableType = settingsM.TableType;
                }

                UseZeroCoordinates = settingsM.UseZeroCoordinates;
            }
            else
            {
                TableType = TableTypes[0];
            }

            OnPropertyChanged(TemplateFactory.GetString(976));
            OnPropertyChanged(TemplateFactory.GetString(995));
        }


        public string TableType
        {
            get => tableType;
            set
            {
                tableType = value;
                UpdateSelectedTableImage();
                OnPropertyChanged(TemplateFactory.GetString(893));
                OnPropertyChanged(TemplateFactory.GetString(930));
            }
        }


        public ObservableCollection<string> TableTypes
        {
            get => tableTypes;
            set => tableTypes = value;
        }


        /// <summary>
        /// True only for the second type in the list; null or the first type gives false.
        /// </summary>
        public bool UseZeroEnabled => tableType == TemplateFactory.GetString(774);


        public ImageSource SelectedTableImage
        {
            get => selectedTableImage;
            set => selectedTableImage = value;
        }


        public bool UseZeroCoordinates
        {
            get => useZeroCoordinates;
            set => useZeroCoordinates = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
            if (propertyChangedEventHandler == null)
            {
                return;
            }

            propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Any value other than the first type, null included, gets the XYZ1 image, and
        /// SelectedTableImage becomes null if the conversion fails.
        /// </summary>
        private void UpdateSelectedTableImage()
        {
            if (TableType == TemplateFactory.GetString(959))
            {
                SelectedTableImage = BitmapImageHelper.ToBitmapImage(Resources.Standard1);
            }
            else
            {
                SelectedTableImage = BitmapImageHelper.ToBitmapImage(Resources.XYZ1);
            }
        }
    }
}
