/*
 * Handles front-end requests to open a file at a given text range. The constructor binds the
 * protocol's NavigateToPosition call to Navigate and clears that binding when the lifetime ends.
 * Navigate resolves the file id through the project model view host and builds a document range
 * from the given offsets. It then navigates there, reusing the preview tab. The protocol task is
 * returned already completed, with Unit, whether or not the file could be found.
 */
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
  [SolutionComponent]
  public class RiderEndpointsNavigator
  {
    private readonly ISolution mySolution;
    private readonly ProjectModelViewHost myProjectModelViewHost;

    public RiderEndpointsNavigator(
      Lifetime lifetime,
      ISolution solution,
      ProjectModelViewHost projectModelViewHost)
    {
      mySolution = solution;
      myProjectModelViewHost = projectModelViewHost;
      var rdEndpointsNavigator = solution.GetProtocolSolution().GetRdEndpointsNavigator();
      rdEndpointsNavigator.NavigateToPosition.Set((lt, arg) => { return RdTask<Unit>.Successful(Navigate(arg)); });
      // Setting the handler to null on termination keeps later calls from reaching this component
      // after it is gone.
      lifetime.OnTermination(() => { rdEndpointsNavigator.NavigateToPosition.Set(null); });
    }

    private Unit Navigate(RdNavigateToPositionArgs args)
    {
      var position = args.Position;
      // The read lock and the compilation context cookie stay in place for the whole lookup and
      // navigation.
      using (mySolution.Locks.UsingReadLock())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var file = myProjectModelViewHost.GetItemById<IProjectModelElement>(position.FileId) as IProjectFile;
        var sourceFile = file?.ToSourceFile();
        // An id that does not resolve to a project file with a source file is silently ignored.
        if (sourceFile == null) return Unit.Instance;
        var range = new DocumentRange(sourceFile.Document, new TextRange(position.StartOffset, position.EndOffset));
        // Focus goes to the editor only when the request asks for it. The popup context comes from
        // the main window.
        new RangeOccurrence(sourceFile, range).Navigate(mySolution, mySolution.GetComponent<IMainWindowPopupWindowContext>().Source, focusEditor: args.RequestFocus, TabOptions.ReusePreview);
        return Unit.Instance;
      }
    }
  }
}
