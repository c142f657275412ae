// Stand-in for the vendor platform's ICustomSeverityHighlighting: a highlighting that carries its own
// severity instead of its class's static one.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface ICustomSeverityHighlighting : IHighlighting
  {
    Severity Severity { get; }
  }
}
