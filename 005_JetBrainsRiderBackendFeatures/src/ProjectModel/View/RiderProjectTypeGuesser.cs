/*
 * Guesses the Rider project type and exposes an Order of 10. WPF projects map to WPF. Otherwise, a
 * project that passes exactly one of the Xamarin Macios and Android checks maps to Mac or Android,
 * and anything else maps to null.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Wpf;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View
{
  [ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public sealed class RiderProjectTypeGuesser : IProjectTypeGuesser
  {
    public int Order => 10;

    public RdProjectType? GuessProjectType(IProject project)
    {
      // WPF is checked first, so a WPF project that also passes a Xamarin check is still reported
      // as WPF.
      if (WpfUtils.IsWpfProject(project)) return RdProjectType.WPF;

      var isXamarinMac = XamarinUtils.IsXamarinMacios(project);
      var isXamarinAndroid = XamarinUtils.IsXamarinAndroid(project);

      // mixed xamarin projects produce no icon
      if (isXamarinMac && isXamarinAndroid)
      {
        return null;
      }

      if (isXamarinMac)
      {
        return RdProjectType.Mac;
      }

      if (isXamarinAndroid)
      {
        return RdProjectType.Android;
      }

      return null;
    }
  }
}
