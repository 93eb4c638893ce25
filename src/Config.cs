namespace AtemWidget;

public class Config
{
    /// <summary>
    /// Null Left or Top means no position is stored.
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
}
