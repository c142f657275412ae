// Stand-in for the vendor platform's helpers of occurrences: the occurrence of a declared element (its
// first declaration), and the file and range of an occurrence.
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  public static class OccurrenceEx
  {
    public static IOccurrence CreateOccurrence(this IDeclaredElement element) =>
      element.GetDeclarations().FirstOrDefault() is { } declaration ? new DeclarationOccurrence(declaration) : null;

    public static VirtualFileSystemPath GetFileSystemPath(this IOccurrence occurrence) =>
      (occurrence as DeclarationOccurrence)?.Declaration.GetSourceFile()?.GetLocation();

    /// <summary>The project element of the occurrence, as the information provider of its kind tells.</summary>
    public static JetBrains.ProjectModel.IProjectModelElement TryGetProjectElement(this IOccurrence occurrence) =>
      occurrence.GetSolution()?.GetComponent<OccurrenceInformationManager>().GetProjectModelElementEnvoy(occurrence)?.GetValidProjectElement();

    /// <summary>The range of the occurrence in its file: a declaration's name, or the range found.</summary>
    public static TextRange GetTextRange(this IOccurrence occurrence) => occurrence switch
    {
      DeclarationOccurrence declarationOccurrence => declarationOccurrence.Declaration.GetNameDocumentRange().TextRange,
      IHaveDocumentRangeOccurrence rangeOccurrence => rangeOccurrence.GetTextRange(),
      _ => TextRange.InvalidRange
    };
  }
}
