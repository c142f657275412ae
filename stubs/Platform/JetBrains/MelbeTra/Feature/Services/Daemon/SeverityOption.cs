// Stand-in for the vendor platform's SeverityOption: a severity that an inspection can be given,
// with its name and color.
using System.Drawing;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class SeverityOption
  {
    public SeverityOption(Severity severity, string display, Color color)
    {
      Severity = severity;
      Display = display;
      Color = color;
    }

    public Severity Severity { get; }
    public string Display { get; }
    public Color Color { get; }
  }
}
