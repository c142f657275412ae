// Stand-in for the vendor platform's IPerformanceDiagnosticMode: whether the backend runs with its
// performance diagnostics (extra measurements and reports) turned on.
namespace JetBrains.RdBackend.Common.Features
{
  public interface IPerformanceDiagnosticMode
  {
    bool IsEnabled();
  }
}
