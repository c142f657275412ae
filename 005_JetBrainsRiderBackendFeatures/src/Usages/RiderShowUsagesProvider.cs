/*
 * Adapts the show-usages navigation to Rider in two ways. It tells the frontend's show-usages
 * session when the backend has handled a search itself. It also groups usages found in
 * source-generator output files under the file's name and language icon. Immediate results and
 * messages both mark the matching session as handled first: immediate results through a callback
 * given to the execution host, and messages directly before the base handling.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.SourceGenerators;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [ContextNavigationProvider(Instantiation.DemandAnyThreadSafe)]
  public class RiderShowUsagesProvider : ShowUsagesProvider
  {
    public RiderShowUsagesProvider(IFeaturePartsContainer manager) : base(manager)
    {
    }

    protected override bool ProcessImmediateResults(IDataContext context, SearchRequest searchRequest, INavigationExecutionHost host, ICollection<IOccurrence> occurrences)
    {
      // The flag is set inside the callback, so it changes only at the point where the host
      // chooses to invoke it.
      return host.ProcessImmediateResult(context, occurrences, this, searchRequest, () => BeforeProcessImmediateResult(searchRequest));
    }

    protected override void ProcessMessage(IDataContext context, SearchRequest searchRequest, INavigationExecutionHost host, string message)
    {
      BeforeProcessImmediateResult(searchRequest);
      base.ProcessMessage(context, searchRequest, host, message);
    }

    /// <summary>
    /// Looks the request up in the solution's find-results browser; if there is no session, or it
    /// is not an RdShowUsagesSession, nothing changes.
    /// </summary>
    public static void BeforeProcessImmediateResult(SearchRequest request)
    {
      if (request.Solution.GetComponent<RiderFindResultsBrowser>().TryGetSession(request) is RdShowUsagesSession session)
        session.HandledOnBackend.Set(true);
    }
  }

  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class SourceGeneratorFileGroupingProvider : ProjectItemRule.ICustomProjectItemProvider
  {
    private readonly IconHost myIconHost;

    public SourceGeneratorFileGroupingProvider(IconHost iconHost)
    {
      myIconHost = iconHost;
    }

    /// <summary>
    /// Returns a group only for a RangeOccurrence whose source file is source-generator output and
    /// only when the requested kind is a physical file; every other case returns null.
    /// </summary>
    public RdUsageGroupTextAndIcon? GetUsageGroup(IOccurrence occurrence, ProjectItemKind kind, bool takeParent)
    {
      if ((occurrence as RangeOccurrence)?.SourceFile is ISourceGeneratorOutputFile outputFile && kind == ProjectItemKind.PHYSICAL_FILE)
      {
        // The icon comes from the service registered for the output file's language, converted
        // through the icon host.
        var icon = PsiProjectFileTypeCoordinator.Instance.TryGetService(outputFile.LanguageType).Icon;
        return new RdUsageGroupTextAndIcon(outputFile.Name, myIconHost.Transform(icon));
      }

      return null;
    }
  }
}
