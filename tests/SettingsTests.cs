/*
 * Round-trips settings through ExportImportService's JSON export and import. Each test points
 * XDG_CONFIG_HOME at a fresh random temp folder: the constructor sets it, and Dispose restores the
 * old value and deletes the folder.
 */
using System;
using System.IO;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Services;
using Xunit;

/// <summary>
/// ApplicationData points at a temporary folder (under Mono it is XDG_CONFIG_HOME), so the user's
/// own settings are never touched.
/// </summary>
public class SettingsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Read before the constructor changes it, so Dispose can put back the old value, including
    /// null.
    /// </summary>
    private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

    public SettingsTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        // Export may never have created the folder.
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    [Fact]
    public void Settings_AreNullBeforeTheFirstSave_AndComeBackAsSaved()
    {
        // Confirms the redirect took effect before anything is written.
        Assert.StartsWith(folder, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        // The fresh folder has no settings file, so import yields null.
        Assert.Null(ExportImportService.ImportSettingsJSON());

        ExportImportService.ExportSettingsJSON(new SettingsM { TableType = "XYZ", UseZeroCoordinates = true });
        SettingsM settings = ExportImportService.ImportSettingsJSON();

        Assert.Equal("XYZ", settings.TableType);
        Assert.True(settings.UseZeroCoordinates);
    }
}
