/*
 * Dialog base whose pre-collected data is the set of Entity Framework classes that
 * EntityFrameworkDataCollector finds in the project.
 */
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public abstract class ScaffoldingDialogWithEntityFrameworkClassData : ScaffoldingDialogWithData<EntityFrameworkClassesData>
  {
    public ScaffoldingDialogWithEntityFrameworkClassData(Lifetime lifetime, IProject project, FileSystemPath location, IDialogHost dialogHost)
      : base(lifetime, project, location, dialogHost)
    {
    }

    public override EntityFrameworkClassesData GetScaffoldingDialogData(IProject project)
    {
      // A new collector is created on the dialog's Lifetime for each call.
      return new EntityFrameworkDataCollector(Lifetime).GetEntityFrameworkClasses(project, true);
    }
  }
}
