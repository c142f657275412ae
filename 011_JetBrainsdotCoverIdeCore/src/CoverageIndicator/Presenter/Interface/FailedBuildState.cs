using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  /// <summary>
  /// A build that failed: the errors it reported, which are shown one after another, and a signal
  /// of each error added.
  /// </summary>
  public class FailedBuildState
  {
    private readonly List<(BuildEventReference Error, IProject Project)> myErrors = new List<(BuildEventReference, IProject)>();
    private int myNextError;

    public FailedBuildState(SolutionBuilderRequest request)
    {
      Request = request;
    }

    public FailedBuildState(SolutionBuilderRequest request, BuildEventReference error, IProject project) : this(request)
    {
      myErrors.Add((error, project));
    }

    public SolutionBuilderRequest Request { get; }

    public ISignal<bool> Updated { get; } = new Signal<bool>();

    public int NavigatableErrorCount => myErrors.Count;

    public bool HasNavigatableErrors => myErrors.Count > 0;

    public void AddNavigatableError(BuildEventReference error, IProject project)
    {
      myErrors.Add((error, project));
      Updated.Fire(true);
    }

    /// <summary>Shows the error after the one shown last (the first after the last); whether it could be shown.</summary>
    public bool ShowNextNavigatableError(ISolutionBuilderEventNavigationService navigationService)
    {
      if (myErrors.Count == 0) return false;
      var error = myErrors[myNextError++ % myErrors.Count];
      return navigationService.Navigate(error.Error);
    }
  }
}
