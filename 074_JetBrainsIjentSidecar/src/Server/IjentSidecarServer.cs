/*
 * Answers two synchronous calls from the frontend model: given a file path, one returns the
 * assembly's full name and the other the file's version resources, converted by the mapper. Start
 * must run for the handlers to be registered.
 */
using System.Diagnostics;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Ijent.Sidecar.Models;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;

namespace JetBrains.Ijent.Sidecar.Server;

internal class IjentSidecarServer
{
  private readonly IjentSidecarModel myModel;

  public IjentSidecarServer(Lifetime lifetime, [NotNull] IjentSidecarModel model)
  {
    myModel = model;
  }

  public void Start()
  {
    myModel.GetAssemblyName.SetSync(GetAssemblyName);
    myModel.GetFileVersionInfo.SetSync(GetFileVersionInfo);
  }

  [NotNull]
  private static RdAssemblyName GetAssemblyName([NotNull] string path)
  {
    return new RdAssemblyName(AssemblyName.GetAssemblyName(path).FullName);
  }

  [NotNull]
  private static RdFileVersionInfo GetFileVersionInfo([NotNull] string path)
  {
    return FileVersionInfo.GetVersionInfo(path).ToRd();
  }
}
