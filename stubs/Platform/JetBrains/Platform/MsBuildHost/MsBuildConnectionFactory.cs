// Stand-in for the vendor platform's MsBuildConnectionFactory: starts MSBuild workers and connects
// to them. The worker program ships with the IDE and is not in this repository, so none can be
// started here.
using System;
using JetBrains.Application.Interaction.Files;
using JetBrains.Application.ProcessRunner;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost
{
  public class MsBuildConnectionFactory
  {
    public MsBuildConnectionFactory(Lifetime lifetime, IShellLocks locks, BundledFilesProvider bundledFilesProvider, IInternalProcessesRegistry internalProcessesRegistry)
    {
    }

    public virtual MsBuildConnection Create(Lifetime lifetime, MsBuildConnectionContext context, Action<IExternalProcess> msBuildProcessHandler = null) =>
      throw new NotSupportedException("The MSBuild worker program ships with the IDE and is not here");
  }
}
