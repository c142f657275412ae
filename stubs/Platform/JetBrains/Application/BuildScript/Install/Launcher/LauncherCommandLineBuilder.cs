// Stand-in for the vendor build system's LauncherCommandLineBuilder: collects the arguments
// embedded in a native launcher.
using System.Collections.Generic;

namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public sealed class LauncherCommandLineBuilder
  {
    public List<KeyValuePair<LauncherCommandLine.Name, string>> Args { get; } = new List<KeyValuePair<LauncherCommandLine.Name, string>>();
    public string AssemblyName { get; private set; }
    public string TypeName { get; private set; }
    public string MethodName { get; private set; }

    public LauncherCommandLineBuilder AddArgsForRunningManagedMethodByAssemblyName(string assemblyName, string typeName, string methodName)
    {
      AssemblyName = assemblyName;
      TypeName = typeName;
      MethodName = methodName;
      return this;
    }

    public LauncherCommandLineBuilder AddArg(LauncherCommandLine.Name name, string value = null)
    {
      Args.Add(new KeyValuePair<LauncherCommandLine.Name, string>(name, value));
      return this;
    }
  }
}
