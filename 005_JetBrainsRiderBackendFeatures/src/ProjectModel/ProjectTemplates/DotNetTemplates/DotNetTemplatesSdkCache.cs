/*
 * Records which SDK each template info came from and tracks the highest major.minor registered so
 * far. Callers can then map a template back to its SDK and check whether an SDK is the newest.
 * Both pieces of state persist across Register calls until Cleanup clears them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections;
using JetBrains.Util;
using JetBrains.Rider.Model;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetTemplatesSdkCache
  {
    private readonly Dictionary<ITemplateInfo, RdProjectTemplateSdk> myMapping = new();
    private RdProjectTemplateSdk? myLatestTemplateSdk;

    public void Register([NotNull] RdProjectTemplateSdk templateSdk, [NotNull] ITemplateInfo templateInfo)
    {
      // Dictionary.Add throws if the same template info is registered twice before Cleanup.
      myMapping.Add(templateInfo, templateSdk);
      UpdateLatestTemplateSdk(templateSdk);
    }

    public void Register([NotNull] RdProjectTemplateSdk templateSdk, [NotNull] IReadOnlyCollection<ITemplateInfo> templateInfos)
    {
      foreach (var templateInfo in templateInfos)
        myMapping.Add(templateInfo, templateSdk);
      UpdateLatestTemplateSdk(templateSdk);
    }

    private void UpdateLatestTemplateSdk(RdProjectTemplateSdk templateSdk)
    {
      // Compares major first, then minor, so 8.0 replaces 7.0 and 8.1 replaces 8.0; an equal
      // version keeps the one registered first.
      if (myLatestTemplateSdk == null ||
          myLatestTemplateSdk.Major < templateSdk.Major ||
          myLatestTemplateSdk.Major == templateSdk.Major && myLatestTemplateSdk.Minor < templateSdk.Minor)
      {
        myLatestTemplateSdk = templateSdk;
      }
    }

    [NotNull]
    public RdProjectTemplateSdk Get([CanBeNull] ITemplateInfo info) 
      => info == null || !myMapping.TryGetValue(info, out var sdk) ? ProjectTemplatesHost.AnyNetSdk : sdk ?? ProjectTemplatesHost.AnyNetSdk;

    /// <summary>
    /// Returns false for any SDK until something has been registered, because the latest SDK is
    /// still null.
    /// </summary>
    public bool IsLatest([NotNull] RdProjectTemplateSdk sdk)
      => Equals(sdk, myLatestTemplateSdk);

    public void Cleanup()
    {
      myMapping.Clear();
      myLatestTemplateSdk = null;
    }
  }
}
