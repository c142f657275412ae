// Stand-in for the vendor platform's CodeStyleAvailabilityChecker: whether the code-style pages can
// show a preview of the code (always, unless a product says otherwise).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public class CodeStyleAvailabilityChecker
  {
    public virtual bool IsPreviewAvailable(ISolution solution) => true;
  }
}
