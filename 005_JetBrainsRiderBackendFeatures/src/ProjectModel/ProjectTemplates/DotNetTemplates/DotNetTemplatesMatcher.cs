/*
 * Match wraps every template info in an expander and then nests the templates in two groupings.
 * The outer grouping is the platform, taken from the platform tag with .NET as the fallback.
 * Inside it, templates are grouped by their first classification, with Other when they have none.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Notifications;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// Sorts project templates into the older template list: by platform, then by their first
  /// classification, each template with the expander that runs it.
  /// </summary>
  [ShellComponent]
  public class DotNetTemplatesMatcher
  {
    private readonly Lifetime myLifetime;
    private readonly DotNetTemplatesSdkCache mySdkCache;
    private readonly UserNotifications myUserNotifications;

    public DotNetTemplatesMatcher(Lifetime lifetime, DotNetTemplatesSdkCache sdkCache, UserNotifications userNotifications)
    {
      myLifetime = lifetime;
      mySdkCache = sdkCache;
      myUserNotifications = userNotifications;
    }

    /// <summary>The platform a template is for: its "platform" tag, else .NET.</summary>
    public static string GetPlatform(ITemplateInfo templateInfo) => templateInfo.GetTagValue("platform") ?? ".NET";

    public TemplatesList Match(List<ITemplateInfo> templateInfos)
    {
      // Each expander's RdProjectTemplate takes its SDK data from the cache, and every expander
      // shares this component's lifetime and notifications.
      var expanders = templateInfos
        .Select(info => new DotNetProjectTemplateExpander(new RdProjectTemplate(info.Identity, info.Name, mySdkCache.Get(info)), info, myLifetime, myUserNotifications))
        .ToList();
      // GroupBy keeps first-seen order, so platforms and categories appear in the order of their
      // first template. For example, a template with classifications Web and MVC and no platform
      // tag lands under .NET, then Web.
      var platforms = expanders
        .GroupBy(expander => GetPlatform(expander.TemplateInfo))
        .Select(platform => new RdProjectTemplatePlatform(platform.Key, platform
          .GroupBy(expander => expander.TemplateInfo.Classifications.FirstOrDefault() ?? "Other")
          .Select(category => new RdProjectTemplateCategory(category.Key, new RdProjectTemplateList(category.Select(expander => expander.Template).ToList())))
          .ToList()))
        .ToList();
      return new TemplatesList(expanders, platforms);
    }
  }
}
