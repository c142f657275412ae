/*
 * Works out technology labels for a project in two separate families: MAUI projects, which must
 * pass IsDotNetCoreProject, and Xamarin projects, which must fail it, so a project gets labels
 * from at most one family. Each family's base class has a lazy iterator that yields a general
 * label first and then platform labels. Two shell components per family forward to that same
 * iterator, one as a details provider and one as a usage statistics provider, so both report the
 * same labels.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
    public abstract class MauiProjectTechnologyProviderBase
    {
        public IEnumerable<string> GetProjectTechnologyInternal(IProject project)
        { 
          
            // Both guards must pass before anything is yielded, so a project that fails either one
            // gets an empty sequence.
            if (!project.IsDotNetCoreProject()) yield break;
            if (!project.IsMauiProject()) yield break;
            
            yield return "MAUI";

            // Each platform check is independent of the others. When several pass, every matching
            // label follows "MAUI" in this order, e.g. "MAUI", "MAUI.Android", "MAUI.IOS".
            if (XamarinUtils.IsXamarinAndroid(project))
                yield return "MAUI.Android";

            if (XamarinUtils.IsXamarinIOS(project))
                yield return "MAUI.IOS";

            if (XamarinUtils.IsXamarinMacios(project))
                yield return "MAUI.MacOS";

            if (XamarinUtils.IsXamarinTVOS(project))
                yield return "MAUI.TVOS";

            if (XamarinUtils.IsXamarinWatchOS(project))
                yield return "MAUI.WatchOS";

            if (XamarinUtils.IsRazorSdkProject(project))
                yield return "MAUI.BlazorHybrid";
        }
    }
    
    /// <summary>
    /// Created on demand as a shell component. It only forwards to the base iterator.
    /// </summary>
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class MauiProjectTechnologyDetailsProvider : MauiProjectTechnologyProviderBase,
        IProjectTechnologyDetailsProvider
    {
        
        public IEnumerable<string> GetProjectTechnology(IProject project)
        {
            return GetProjectTechnologyInternal(project);
        }
    }
    
    
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class MauiProjectTechnologyAnalyticsProvider : MauiProjectTechnologyProviderBase,
        UsageStatistics.IProjectTechnologyProvider
    {
        
        public IEnumerable<string> GetProjectTechnology(IProject project)
        {
            return GetProjectTechnologyInternal(project);
        }
    }
    
    public class XamarinProjectTechnologyProviderBase
    {
        /// <summary>
        /// Target framework names that are reported word for word as extra labels. Mac and Android
        /// are found through XamarinUtils instead.
        /// </summary>
        private static readonly JetHashSet<string> ourFrameworkSet = new JetHashSet<string>
        {
          "Xamarin.iOS",
          "Xamarin.PlayStation3",
          "Xamarin.PlayStation4",
          "Xamarin.PlayStationVita",
          "Xamarin.WatchOS",
          "Xamarin.TVOS",
          "Xamarin.Xbox360",
          "Xamarin.XboxOne"
        };
        
        protected IEnumerable<string> GetProjectTechnologyInternal(IProject project)
        {
          // Exits before the Xamarin check for any project that could pass the MAUI family's first
          // guard.
          if (project.IsDotNetCoreProject())
            yield break;

          if (!XamarinUtils.IsXamarinProject(project)) 
            yield break;
          
          yield return "Xamarin";
          
          if (XamarinUtils.IsXamarinMac(project))
            yield return "Xamarin.Mac"; 

          if (XamarinUtils.IsXamarinAndroid(project))
            yield return "Xamarin.Android";

          // Adds one label for each matching target framework, in the project's order. For
          // example, Xamarin.iOS and Xamarin.TVOS targets add both names after "Xamarin".
          foreach (TargetFrameworkId targetFrameworkId in project.TargetFrameworkIds)
          {
            if (ourFrameworkSet.Contains(targetFrameworkId.Name))              
              yield return targetFrameworkId.Name;
          }
        }
    }
    
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class XamarinProjectTechnologyDetailsProvider : XamarinProjectTechnologyProviderBase, IProjectTechnologyDetailsProvider
    {
        public IEnumerable<string> GetProjectTechnology(IProject project)
        {
            return GetProjectTechnologyInternal(project);
        }
    }
    
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class XamarinProjectTechnologyAnalyticsProvider : XamarinProjectTechnologyProviderBase, UsageStatistics.IProjectTechnologyProvider
    {
        public IEnumerable<string> GetProjectTechnology(IProject project)
        {
            return GetProjectTechnologyInternal(project);
        }
    }
}
