using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Windows.ApplicationModel;

namespace AtemWidget;

static class Autostart
{
    const string TaskId = "AtemWidgetStartup";
    const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
    const string AppName = "AtemWidget";

    // APPMODEL_ERROR_NO_PACKAGE = 15700 wird von GetCurrentPackageFullName benutzt
    // fuer "dieser Prozess haengt in keinem MSIX-Container". Bei der unverpackten EXE
    // erwarten wir genau diesen Fehlercode. Die Funktion gehoert nicht zur Projektion
    // von Microsoft.Windows.SDK.NET, wir rufen sie per P/Invoke selbst auf.
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder? packageFullName);

    const int APPMODEL_ERROR_NO_PACKAGE = 15700;

    public static bool IsPackaged
    {
        get
        {
            // If the call throws, the registry path is used.
            try
            {
                int len = 0;
                // Erste Abfrage: len=0 -> entweder Fehler oder Laenge unbekannt. In
                // einem unverpackten Prozess kommt APPMODEL_ERROR_NO_PACKAGE.
                return GetCurrentPackageFullName(ref len, null) != APPMODEL_ERROR_NO_PACKAGE;
            }
            catch { return false; }
        }
    }

    public static async Task<bool> IsEnabledAsync()
    {
        try
        {
            if (IsPackaged)
            {
                var t = await StartupTask.GetAsync(TaskId);
                return IsEnabledState(t.State);
            }
            return RegistryEnabled();
        }
        catch { return false; }
    }

    // Gibt den neuen Zustand nach dem Setzen zurueck.
    public static async Task<bool> SetEnabledAsync(bool enable)
    {
        // Any failure reports the state as currently read rather than the requested one.
        try
        {
            if (IsPackaged)
            {
                var task = await StartupTask.GetAsync(TaskId);
                if (enable)
                {
                    var state = await task.RequestEnableAsync();
                    return IsEnabledState(state);
                }
                task.Disable();
                return false;
            }
            SetRegistry(enable);
            // SetRegistry swallows its errors, so the value is read back instead of trusting
            // enable; disabling always reports false.
            return enable && RegistryEnabled();
        }
        catch { return await IsEnabledAsync(); }
    }

    /// <summary>
    /// Enabled by policy counts as on; every other state counts as off.
    /// </summary>
    static bool IsEnabledState(StartupTaskState state) =>
        state == StartupTaskState.Enabled || state == StartupTaskState.EnabledByPolicy;

    static bool RegistryEnabled()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RunKey);
            // A missing, non-string or empty value counts as disabled.
            return key?.GetValue(AppName) is string s && s.Length > 0;
        }
        catch { return false; }
    }

    static void SetRegistry(bool enable)
    {
        try
        {
            // The Run key is created if it does not exist yet.
            using var key = Registry.CurrentUser.OpenSubKey(RunKey, writable: true)
                           ?? Registry.CurrentUser.CreateSubKey(RunKey, writable: true);
            // The path is quoted so a path containing spaces is read as one command.
            if (enable)
                key.SetValue(AppName, $"\"{Environment.ProcessPath}\"");
            else
                key.DeleteValue(AppName, throwOnMissingValue: false);
        }
        catch { /* fehlgeschlagenes Autostart-Setzen bricht die App nicht ab */ }
    }
}
