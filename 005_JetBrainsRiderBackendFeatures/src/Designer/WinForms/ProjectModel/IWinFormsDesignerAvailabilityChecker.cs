/*
 * Public contract telling whether the WinForms designer is available for a given non-null project.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ProjectModel;

[PublicAPI]
public interface IWinFormsDesignerAvailabilityChecker
{
  bool IsDesignerAvailable([NotNull] IProject project);
}
