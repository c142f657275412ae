// Stand-in for the vendor platform's ICustomFrontendSeverityHighlighting: a highlighting that the IDE shows with a severity of its own name.

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface ICustomFrontendSeverityHighlighting : IHighlighting
  {
    string FrontendSeverity { get; }
  }
}
