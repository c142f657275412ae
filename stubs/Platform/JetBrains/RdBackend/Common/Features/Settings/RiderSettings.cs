// Stand-in for the vendor platform's backend start settings: read from the product's command line
// (`/Port=N`).
using JetBrains.Application;
using JetBrains.Application.Hosting;
using JetBrains.Application.Parts;

namespace JetBrains.RdBackend.Common.Features.Settings
{
  [ShellComponent]
  public class RiderSettings : IRiderSettings
  {
    public RiderSettings(IProductCommandLine commandLine)
    {
      Port = int.TryParse(commandLine.GetValue("Port"), out var port) ? port : null;
    }

    public int? Port { get; }
  }
}
