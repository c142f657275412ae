// Stand-in for the vendor platform's assembly references of a project: those its project file names
// in Reference items, or those a references builder built (the stand-in project model resolves no
// packages to their assemblies).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectAssemblyReferencesEx
  {
    public static IEnumerable<IProjectToAssemblyReference> GetAssemblyReferences(this IProject project, TargetFrameworkId targetFrameworkId)
    {
      // A references builder of the projects host tells the references of the projects it applies to.
      if ((project as Impl.ProjectImpl)?.ReferencesDescriptor is { } built)
        return built.References.Select(reference => reference.First).OfType<Update.ProjectToAssemblyReferenceDescriptor>()
          .Where(descriptor => descriptor.TargetFrameworkId == null || Equals(descriptor.TargetFrameworkId, targetFrameworkId))
          .Select(descriptor => new AssemblyReference(new AssemblyReferenceTarget(descriptor.AssemblyNameInfo.Name, descriptor.HintLocation))).ToList();
      var root = XDocumentUtil.TryLoad(project.ProjectFileLocation)?.Root;
      if (root == null) return Enumerable.Empty<IProjectToAssemblyReference>();
      return root.Elements().Where(e => e.Name.LocalName == "ItemGroup").SelectMany(g => g.Elements())
        .Where(item => item.Name.LocalName == "Reference" && item.Attribute("Include") != null)
        .Select(item => new AssemblyReference(new AssemblyReferenceTarget(item.Attribute("Include")!.Value.Split(',')[0].Trim(),
          item.Elements().FirstOrDefault(e => e.Name.LocalName == "HintPath") is { } hint ? project.Location.Combine(hint.Value) : null)))
        .ToList();
    }

    private sealed class AssemblyReference : IProjectToAssemblyReference
    {
      public AssemblyReference(AssemblyReferenceTarget target) => ReferenceTarget = target;
      public AssemblyReferenceTarget ReferenceTarget { get; }
      public override string ToString() => ReferenceTarget.Name;
    }
  }
}
