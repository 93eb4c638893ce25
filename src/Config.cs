/*
 * Keeps the widget's position and settings and stores them as indented JSON, with the property
 * initializers supplying the defaults. Load and Save both catch every exception, so an unreadable
 * file gives default settings and a failed write is silently ignored.
 */
using System.IO;
using System.Text.Json;

namespace AtemWidget;

public class Config
{
    /// <summary>
    /// Stays null unless the JSON holds a value, so callers can tell that no position has been
    /// stored yet.
    /// </summary>
    public double? Left { get; set; }
    public double? Top { get; set; }
    public double IntervalMinutes { get; set; } = 5;
    public double PulseSeconds { get; set; } = 4;
    public double IdleOpacity { get; set; } = 0.25;
    public double ActiveOpacity { get; set; } = 0.95;
    public double Size { get; set; } = 90;
    public bool Paused { get; set; }
    public string ColorScheme { get; set; } = "Blau";
    public string Theme { get; set; } = "System";

    // %APPDATA%\AtemWidget\config.json
    public static string FilePath { get; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AtemWidget", "config.json");

    static readonly JsonSerializerOptions Indented = new() { WriteIndented = true };

    // A missing or unreadable file gives the defaults.
    public static Config Load(string path)
    {
        try
        {
            // Deserialize returns null for a file containing the JSON literal null, hence the
            // fallback; properties missing from the file keep their initializer defaults.
            return JsonSerializer.Deserialize<Config>(File.ReadAllText(path)) ?? new Config();
        }
        catch { return new Config(); }
    }

    public void Save(string path)
    {
        try
        {
            // Creating the folder first lets the very first save succeed when the folder does not
            // exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, JsonSerializer.Serialize(this, Indented));
        }
        catch { /* fehlgeschlagenes Speichern bricht die App nicht ab */ }
    }
}
