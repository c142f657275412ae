/*
 * Rider's project model view presenter, which adds Xamarin platform detection to the shared
 * presenter. The constructor passes every dependency to the base class unchanged. The only
 * override decides the extra project type from two Xamarin checks.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.States;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View
{
  [SolutionInstanceComponent]
  public class RiderProjectModelViewPresenter : ProjectModelViewPresenter
  {   
    public RiderProjectModelViewPresenter(ProjectModelViewHost viewHost,
                                          RiderProjectModelStateContainer stateContainer,
                                          MsBuildProjectTargetContainer projectTargetContainer,
                                          IEnumerable<ProjectModelViewPresenterExtension> extensions) :
      base(viewHost, stateContainer, projectTargetContainer, extensions)
    {   
    }   

    /// <summary>
    /// Returns a type only when exactly one check holds: macios true and android false gives
    /// MACIOS, the reverse gives ANDROID. A null project, neither match, or both matching gives
    /// null, so an ambiguous project gets no extra type.
    /// </summary>
    protected override RdProjectType? CalculateSpecificExtraProjectType(IProject project)
    {   
      if (project == null)
        return null;

      var macios = XamarinUtils.IsXamarinMacios(project);
      var android = XamarinUtils.IsXamarinAndroid(project);
      if (macios && android)
        return null;

      if (macios)
        return RdProjectType.MACIOS;

      if (android)
        return RdProjectType.ANDROID;

      return null;
    }
  }
}
