using Xunit;

namespace AtemWidget.Tests;

public class ConfigTests
{
    readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "config.json");

    [Fact]
    public void SavedConfigLoadsBack()
    {
        new Config { Left = 120, Top = 80, Paused = true, ColorScheme = "Grün" }.Save(path);

        var loaded = Config.Load(path);
        Assert.Equal(120, loaded.Left);
        Assert.Equal(80, loaded.Top);
        Assert.True(loaded.Paused);
        Assert.Equal("Grün", loaded.ColorScheme);
    }

    [Fact]
    public void MissingFileGivesDefaults()
    {
        var loaded = Config.Load(path);
        Assert.Null(loaded.Left);
        Assert.Null(loaded.Top);
        Assert.Equal(5, loaded.IntervalMinutes);
    }
}
