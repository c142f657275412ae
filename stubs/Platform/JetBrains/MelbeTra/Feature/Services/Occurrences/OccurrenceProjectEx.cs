// Stand-in for the vendor platform's project element of an occurrence: the project file that holds
// the occurrence's declaration, or the range found.
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class OccurrenceProjectEx
  {
    public static ProjectModelElementEnvoy GetProjectModelElementEnvoy(this IOccurrence occurrence)
    {
      var sourceFile = occurrence is DeclarationOccurrence declarationOccurrence
        ? declarationOccurrence.Declaration.GetSourceFile()
        : occurrence is RangeOccurrence rangeOccurrence ? rangeOccurrence.SourceFile
        : occurrence.GetDeclaredElement()?.GetSourceFiles().FirstOrDefault();
      var projectFile = sourceFile?.ToProjectFile();
      return projectFile == null ? null : new ProjectModelElementEnvoy(projectFile);
    }
  }
}
