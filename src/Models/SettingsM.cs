/*
 * Settings holder with a table type string and a zero-coordinates flag, which ExportImportService
 * saves to and loads from JSON.
 */
namespace MELDERIA.TubePipe.Models
{
    public class SettingsM
    {
        private string _tabloType;

        private bool _useZeroCoordinates;

        public SettingsM()
        {

        }

        public string TableType { get => _tabloType; set => _tabloType = value; }

        public bool UseZeroCoordinates { get => _useZeroCoordinates; set => _useZeroCoordinates = value; }
    }
}
