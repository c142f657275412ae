// Stand-in for the vendor platform's ProjectFileCriterion: the tests declared in a project's file (the stand-in elements know no source file, so it takes the classes named after the file).
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class ProjectFileCriterion : IUnitTestElementCriterion
  {
    public ProjectFileCriterion(IProjectFile projectFile) => ProjectFile = projectFile;

    public IProjectFile ProjectFile { get; }

    public bool Matches(IUnitTestElement element)
    {
      for (var e = element; e != null; e = e.Parent)
        if (e.Kind == UnitTestElementKind.TestContainer && Equals(e.Project, ProjectFile.GetProject())
            && e.ShortName == ProjectFile.Location.NameWithoutExtension)
          return true;
      return false;
    }

    public override string ToString() => $"File {ProjectFile.Location}";
  }
}
