/*
 * Shared base for the Xamarin hot reload providers. Subclasses decide applicability and entry
 * points, while the base configuration check accepts MAUI projects outright and otherwise requires
 * a Xamarin.Forms.Core assembly reference for the project's current target framework.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.Rider.Backend.Features.HotReload;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;

namespace JetBrains.Rider.Backend.Features.Xamarin.HotReload;

public abstract class XamarinFormsHotReloadProviderBase : IXamlHotReloadProvider
{
  public abstract bool IsApplicable(IProject project, RdHotReloadSessionProvider provider);
  public abstract List<RdEntryPointInfo> GetEntryPoint(IProject project);

  public virtual bool CheckConfiguration(IProject project, out string message)
  {
    if (project.IsMauiProject())
    {
      message = null;
      return true;
    }

    // The assembly references are enumerated while holding the project's read lock. The lock is
    // released when the block exits, whichever branch returns.
    using (project.Locks.UsingReadLock())
    {
      if (project
            .GetAssemblyReferences(project.GetCurrentTargetFrameworkId())
            .Where(x => x.Name == "Xamarin.Forms.Core")
            .IsEmpty())
      {
        Logger.GetLogger<XamarinFormsHotReloadProviderBase>().Verbose(
          "Disable hot reload: there is no Xamarin.Forms.Core reference");
        // The failure carries no user-facing message; the reason appears only in the verbose log.
        message = null;
        return false;
      }
    }
    
    message = null;
    return true;
  }

  public virtual string GetTimeoutDiagnostic(IProject project)
  {
    // An empty string means no extra timeout hint. Subclasses such as the iOS provider override
    // this to add one.
    return string.Empty.NON_LOCALIZABLE();
  }
}
