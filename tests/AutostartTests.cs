using Xunit;

namespace AtemWidget.Tests;

public class AutostartTests
{
    // Ohne Registry und ohne Paketidentitaet: der Zustand wird zurueckgelesen, nicht geglaubt.
    [Fact]
    public async Task UnpackagedWithoutRegistryReportsOff()
    {
        Assert.False(Autostart.IsPackaged);
        Assert.False(await Autostart.SetEnabledAsync(true));
        Assert.False(await Autostart.IsEnabledAsync());
    }
}
