// Stand-in for the vendor platform's IOccurrenceInformationProvider: what is known of the occurrences of one
// kind (their code's elements, range, project element and file).
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  public interface IOccurrenceInformationProvider
  {
    [CanBeNull] IDeclaredElementEnvoy GetTypeMember(IOccurrence occurrence);
    [CanBeNull] IDeclaredElementEnvoy GetTypeElement(IOccurrence occurrence);
    [CanBeNull] IDeclaredElementEnvoy GetNamespace(IOccurrence occurrence);
    OccurrenceMergeContext GetMergeContext(IOccurrence occurrence);
    TextRange GetTextRange(IOccurrence occurrence);
    [CanBeNull] ProjectModelElementEnvoy GetProjectModelElementEnvoy(IOccurrence occurrence);
    SourceFilePtr GetSourceFilePtr(IOccurrence occurrence);
    bool IsApplicable(IOccurrence occurrence);
  }
}
