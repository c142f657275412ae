/*
 * Answers the frontend's request for a project's IIS URL. The constructor binds the handler on the
 * protocol model. Each request resolves the project mark from the given file path and returns null
 * if no project matches. Otherwise it creates a new IISProjectReader for that mark and returns its
 * result.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.IisIntegration;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.IisConfiguration;

namespace JetBrains.Rider.Backend.Features.Web.Iis
{
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class IisProjectHost
  {
    private readonly ISolution mySolution;

    public IisProjectHost(ISolution solution)
    {
      mySolution = solution;
      solution.GetProtocolSolution().GetIisProjectModel().GetIisUrl.Set(request => GetIisUrl(request));
    }

    [CanBeNull]
    private string GetIisUrl(RdIisUrlRequest request)
    {
      // An unknown project path yields null rather than an error.
      var projectMark = mySolution.GetProjectMark(request.ProjectFilePath);
      if (projectMark == null)
        return null;

      // A new reader is created for each request, so no state is kept between calls.
      var reader = new IISProjectReader(projectMark);
      return reader.GetIISUrl();
    }
  }
}
