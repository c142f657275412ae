// Stand-in for the vendor build system's AllAssembliesOnEverything: the subplatforms of the build,
// those built from the sources and those taken from packages.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class AllAssembliesOnEverything
  {
    public AllAssembliesOnEverything(IReadOnlyList<Subplatform> subplatforms) { Subplatforms = subplatforms; }

    public IReadOnlyList<Subplatform> Subplatforms { get; }

    /// <summary>The look-up of the subplatforms by name.</summary>
    public AllAssembliesOnEverything CreateAccess() => this;

    /// <summary>The subplatform of the name, which must be there.</summary>
    public Subplatform Find(SubplatformName name) =>
      Subplatforms.FirstOrDefault(s => s.Name.Equals(name)) ?? throw new KeyNotFoundException($"No subplatform {name}.");

    /// <summary>The subplatform whose assemblies hold the class, or null.</summary>
    public Subplatform FindSubplatformByClass<TClass>() =>
      Subplatforms.FirstOrDefault(s => s.Assemblies.Contains(typeof(TClass).Assembly));

    /// <summary>
    /// The project of the class's assembly in the subplatform built from the sources that holds it
    /// (its project file, named after the assembly, under the subplatform's folder of the product
    /// home); false where no such subplatform or project file is there.
    /// </summary>
    public bool TryFindProjectByClass<TClass>(ProductHomeDirArtifact homedir, out SubplatformProject project)
    {
      project = null;
      var assembly = typeof(TClass).Assembly.GetName();
      if (FindSubplatformByClass<TClass>() is not SubplatformOnSources subplatform) return false;
      var folder = homedir.ProductHomeDir.Combine(subplatform.Name.RelativePath);
      var file = System.IO.Directory.Exists(folder.FullPath)
        ? System.IO.Directory.EnumerateFiles(folder.FullPath, assembly.Name + ".csproj", System.IO.SearchOption.AllDirectories).FirstOrDefault()
        : null;
      if (file == null) return false;
      project = new SubplatformProject(subplatform.Name, assembly, JetBrains.Util.FileSystemPath.Parse(file));
      return true;
    }
  }
}
