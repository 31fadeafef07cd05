/*
 * Saves SettingsM as JSON to Settings.json in a MELDERIA folder under the user's application data,
 * creating missing folders first, and reads it back with Newtonsoft.Json. Import returns null when
 * the file does not exist.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MELDERIA.TubePipe.Models;

namespace MELDERIA.TubePipe.Services
{
    public class ExportImportService
    {
        public ExportImportService()
        {

        }

        public static void ExportSettingsJSON(SettingsM settings)
        {
            // Dosya yolu
            string jsonFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                , "MELDERIA"
                , "Settings.json");

            // File.CreateText fails when the folder is missing, so the folder chain is made first.
            CreateDirectoryIfNotExists(Path.GetDirectoryName(jsonFilePath));

            // JObject oluştur
            JObject settingsObject = JObject.FromObject(settings);

            // JSON dosyasına yaz
            using (StreamWriter file = File.CreateText(jsonFilePath))
            using (JsonTextWriter writer = new JsonTextWriter(file))
            {
                // File.CreateText replaces any earlier file, so each export rewrites the whole
                // settings file.
                settingsObject.WriteTo(writer);
            }
        }

        public static SettingsM ImportSettingsJSON()
        {
            string jsonFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                , "MELDERIA"
                , "Settings.json");

            if (!File.Exists(jsonFilePath))
                return null;

            // JSON dosyasını oku
            using (StreamReader file = File.OpenText(jsonFilePath))
            using (JsonTextReader reader = new JsonTextReader(file))
            {
                JObject settingsObject = (JObject)JToken.ReadFrom(reader);
                // Properties are matched by name, and any missing from the file keep their
                // defaults.
                return settingsObject.ToObject(typeof(SettingsM)) as SettingsM;
            }
        }

        private static void CreateDirectoryIfNotExists(string path)
        {
            if (Directory.Exists(path))
                return;

            // Parents are created first: for a path ending in A\B where neither folder exists, A
            // is made before B.
            CreateDirectoryIfNotExists(Path.GetDirectoryName(path));

            Directory.CreateDirectory(path);
        }
    }
}
