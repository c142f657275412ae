/*
 * Base for dialog sections: each keeps the lifetime and project it was built with and adds its own
 * controls to a shared span grid.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public abstract class ScaffoldingControl
  {
    protected readonly Lifetime Lifetime;

    protected readonly IProject Project;

    public abstract void AddControlToGrid(BeSpanGrid grid);

    protected ScaffoldingControl(Lifetime lifetime, IProject project)
    {
      Lifetime = lifetime;
      Project = project;
    }
  }
}
