/*
 * Answers protocol requests for usages of URL paths and URL query parameters by searching the
 * solution for references to declared elements built on the fly. The constructor registers two
 * handlers on the solution's endpoints finder model and sets them back to null when the component
 * lifetime ends. Each handler converts the requested protocol paths into URL paths, keeps only
 * those whose last segment is exact, and builds one declared element per distinct path. A shared
 * search then runs under a read lock and maps every reference found to a project id, a project
 * file id and a start and end offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.Util.Logging;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
  [SolutionComponent]
  public class RiderEndpointsFinder
  {
    private readonly ISolution mySolution;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private ILogger myLogger;

    public RiderEndpointsFinder(Lifetime lifetime, ISolution solution, ProjectModelViewHost projectModelViewHost)
    {
      mySolution = solution;
      myProjectModelViewHost = projectModelViewHost;
      var endpointsFinder = solution.GetProtocolSolution().GetRdEndpointsFinder();
      // Each handler runs the search synchronously and wraps the resulting list in an already
      // completed task. The request lifetime is passed on to the progress indicator used by the
      // search.
      endpointsFinder.FindUrlPathUsages.Set((lt, rdUrlFindUsagesRequest) =>
      {
        return RdTask<List<RdBackendReferenceData>>.Successful(FindUrlSegmentUsages(lt, rdUrlFindUsagesRequest));
      });

      endpointsFinder.FindUrlQueryParameterUsages.Set((lt, rdUrlFindUsagesRequest) =>
      {
        return RdTask<List<RdBackendReferenceData>>.Successful(FindUrlQueryParameterUsages(lt,
          rdUrlFindUsagesRequest));
      });

      // The casts select the right overload of Set for each request type, so that null can be
      // passed to clear the handlers.
      lifetime.OnTermination(() =>
      {
        endpointsFinder.FindUrlPathUsages.Set(
          (Func<Lifetime, RdFindUrlPathUsagesRequest, RdTask<List<RdBackendReferenceData>>>) null);
        endpointsFinder.FindUrlQueryParameterUsages.Set(
          (Func<Lifetime, RdFindUrlQueryParameterUsagesRequest, RdTask<List<RdBackendReferenceData>>>) null);
      });

      myLogger = Logger.GetLogger<RiderEndpointsFinder>();
    }

    private List<RdBackendReferenceData> FindUrlSegmentUsages(Lifetime lifetime,
      RdFindUrlPathUsagesRequest rdUrlFindUsagesRequest)
    {
      return FindReferences(lifetime, () =>
      {
        // A path such as /api/users is kept, while /api/{id} is dropped because its last segment
        // is a variable. Distinct relies on UrlPath equality to drop repeated paths, so each path
        // gets only one element.
        var paths = rdUrlFindUsagesRequest.ResolveRequests.Select(x => x.Path.ToUrlPath())
          .Where(x => x.PathSegments.LastOrDefault() is ExactUrlPathSegment).Distinct().ToArray();
        myLogger.Info("Find usages of endpoints {0}", string.Join(", ", paths.Select(x => x.ToString())));
        var psiServices = mySolution.GetPsiServices();
        return paths.Select(path => { return new BackendOnlyUrlSegmentDeclaredElement(psiServices, path); })
          .ToArray();
      });
    }

    private List<RdBackendReferenceData> FindUrlQueryParameterUsages(Lifetime lifetime,
      RdFindUrlQueryParameterUsagesRequest rdUrlFindUsagesRequest)
    {
      return FindReferences(lifetime, () =>
      {
        // This uses the same filter as the path search. Every kept path is paired with the single
        // parameter name carried by the request.
        var paths = rdUrlFindUsagesRequest.ResolveRequests.Select(x => x.Path.ToUrlPath())
          .Where(x => x.PathSegments.LastOrDefault() is ExactUrlPathSegment).Distinct().ToArray();

        var psiServices = mySolution.GetPsiServices();
        return paths.Select(path =>
        {
          return new BackendOnlyUrlQueryParameterDeclaredElement(psiServices, path,
            rdUrlFindUsagesRequest.ParameterName);
        }).ToArray();
      });
    }

    /// <summary>
    /// The element factory runs only after the read lock and the universal compilation context are
    /// taken, so building the elements and the search both happen inside them. The search domain
    /// covers the whole solution.
    /// </summary>
    private List<RdBackendReferenceData> FindReferences(Lifetime lifetime,
      Func<IReadOnlyList<IDeclaredElement>> getElements)
    {
      using (mySolution.Locks.UsingReadLock())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var psiServices = mySolution.GetPsiServices();
        var elementsRequiringSearch = getElements();
        return psiServices.Finder.FindReferences(elementsRequiringSearch.ToArray(),
            SearchDomainFactory.Instance.CreateSearchDomain(mySolution), NullProgressIndicator.Create(lifetime))
          .Select(reference =>
          {
            var treeNode = reference.GetTreeNode();
            // The project id comes from the project module that contains the reference's PSI
            // module. The file id comes from the project file of its source file. The
            // null-forgiving operator assumes that every reference found has a source file.
            var projectId =
              myProjectModelViewHost.GetIdByProjectModelElement(treeNode.GetPsiModule()
                .ContainingProjectModule);
            var projectFileId =
              myProjectModelViewHost.GetIdByProjectModelElement(treeNode.GetSourceFile()!.ToProjectFile());
            // The start and end offsets of the reference's document range are sent as plain
            // integers, together with the file id.
            var dataRange = reference.GetDocumentRange();
            return new RdBackendReferenceData(projectId,
              new RdDocumentPosition(projectFileId, dataRange.StartOffset.Offset, dataRange.EndOffset.Offset));
          }).ToList();
      }
    }
  }
}
