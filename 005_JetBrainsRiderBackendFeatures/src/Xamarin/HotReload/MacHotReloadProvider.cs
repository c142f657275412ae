/*
 * Offers hot reload for Xamarin.Mac projects only under the XamarinHotReload session provider, and
 * always reports AppKit NSApplication.Main(string[]) as the entry point. Configuration checks and
 * timeout diagnostics come unchanged from the base class.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.HotReload;
using JetBrains.Rider.Model;
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.Xamarin.HotReload;

[ShellComponent]
public class MacHotReloadProvider : XamarinFormsHotReloadProviderBase
{
  public override bool IsApplicable(IProject project, RdHotReloadSessionProvider provider)
  {
    if (provider != RdHotReloadSessionProvider.XamarinHotReload)
      return false;
    
    return project.IsXamarinMac();
  }

  public override List<RdEntryPointInfo> GetEntryPoint(IProject project)
  {
    var result = new List<RdEntryPointInfo>();
    result.Add(new RdEntryPointInfo("AppKit.NSApplication", "Main", new[] {"System.String[]"} ));
    return result;
  }
}
