// Stand-in for the vendor platform's helpers of occurrences: the occurrence of a declared element (its
// first declaration), and the file of an occurrence.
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
  }
}
