// Stand-in for the vendor platform's analyzer-worker model: why third-party code failed in the worker.
namespace JetBrains.Roslyn.Host.Models
{
  public enum RdThirdPartyErrorCause
  {
    AssemblyLoadingError,
    ProviderInstantiationError
  }
}
