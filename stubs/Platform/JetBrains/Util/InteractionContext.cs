// Stand-in for the vendor platform's InteractionContext: the machine whose file system and
// registry a path refers to. Here both the local and the solution's context are this machine.
using System;
using System.IO;

namespace JetBrains.Util
{
  /// <summary>
  /// Reports existence by checking the full path as a file first, then a folder, else missing;
  /// variables come from this process's environment.
  /// </summary>
  public sealed class InteractionContext : IInteractionContext
  {
    private InteractionContext(string name) { Name = name; }
    public static readonly InteractionContext Local = new InteractionContext("Local");
    public static readonly InteractionContext SolutionContext = Local;
    public string Name { get; }
    public string ContextId => Name;
    public bool IsWindowsContext => OperatingSystem.IsWindows();
    public IVirtualFileSystemInteraction VirtualFileSystemInteraction { get; } = new LocalFileSystemInteraction();
    public RegistryInteraction RegistryInteraction { get; } = new RegistryInteraction();
    public IEnvironmentInteraction EnvironmentInteraction { get; } = new LocalEnvironmentInteraction();
    public override string ToString() => Name;

    private sealed class LocalEnvironmentInteraction : IEnvironmentInteraction
    {
      public string GetEnvironmentVariable(string variable) => Environment.GetEnvironmentVariable(variable);
    }

    private sealed class LocalFileSystemInteraction : IVirtualFileSystemInteraction
    {
      public FileSystemPath.Existence GetExists(VirtualFileSystemPath path) =>
        File.Exists(path.FullPath) ? FileSystemPath.Existence.File :
        Directory.Exists(path.FullPath) ? FileSystemPath.Existence.Directory : FileSystemPath.Existence.Missing;
    }
  }
}
