// Stand-in for the vendor platform's IisExpressWorkerConnectionContext: what the IIS Express worker is
// started for: IIS Express's start, the application's, the worker program, its log folder and the
// ASP.NET Core module's environment.
using JetBrains.Platform.IisExpressHost.Models;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Platform.IisExpressHost
{
  public sealed class IisExpressWorkerConnectionContext
  {
    public IisExpressWorkerConnectionContext(RdIisExpressStartParameters iisExpressStartParameters, RdApplicationStartParameters applicationStartParameters,
      FileSystemPath workerPath, FileSystemPath logFolderPath, AncmEnvironmentParameters ancmEnvironmentParameters)
    {
      IisExpressStartParameters = iisExpressStartParameters;
      ApplicationStartParameters = applicationStartParameters;
      WorkerPath = workerPath;
      LogFolderPath = logFolderPath;
      AncmEnvironmentParameters = ancmEnvironmentParameters;
    }

    public RdIisExpressStartParameters IisExpressStartParameters { get; }
    public RdApplicationStartParameters ApplicationStartParameters { get; }
    public FileSystemPath WorkerPath { get; }
    public FileSystemPath LogFolderPath { get; }
    public AncmEnvironmentParameters AncmEnvironmentParameters { get; }
  }
}
