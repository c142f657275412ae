/*
 * Base for the scaffolding dialogs: holds the lifetime, project, target location and dialog host,
 * and leaves showing the dialog and producing a result to subclasses.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public abstract class ScaffoldingDialog
  {
    protected readonly Lifetime Lifetime;

    [NotNull]
    protected readonly IProject Project;
    /// <summary>
    /// May be null, as the annotation allows.
    /// </summary>
    [CanBeNull]
    protected readonly FileSystemPath Location;
    protected readonly IDialogHost DialogHost;

    public ScaffoldingDialog(Lifetime lifetime, [NotNull] IProject project, [CanBeNull] FileSystemPath location, IDialogHost dialogHost)
    {
      Lifetime = lifetime;
      Project = project;
      Location = location;
      DialogHost = dialogHost;
    }

    public abstract Task<ScaffoldingDialogResult> ShowDialogAsync(IProject project);
  }
}
