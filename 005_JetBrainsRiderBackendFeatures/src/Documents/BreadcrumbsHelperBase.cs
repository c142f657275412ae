/*
 * A base class whose IsApplicable accepts every declaration; subclasses can override it to narrow
 * this.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [ProjectFileType(typeof(KnownProjectFileType))]
  public class BreadcrumbsHelperBase
  {
    public virtual bool IsApplicable([NotNull] IDeclaration declaration)
    {
      return true;
    }
  }
}
