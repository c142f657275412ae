/*
 * Extension helpers for template-engine templates and option lists. They classify a template as
 * project or item, find a parameter by name ignoring case, test the group identity prefix, and
 * pick the middle option of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  public static class Extensions
  {
    public static bool IsProjectTemplate(this ITemplateInfo info)
    {
      // An explicit type tag decides first. Without one, a template counts as a project only when
      // it has a language tag.
      if (string.Equals(info.GetTagValue("type"), "project", StringComparison.OrdinalIgnoreCase))
        return true;
      if (string.Equals(info.GetTagValue("type"), "item", StringComparison.OrdinalIgnoreCase))
        return false;
      return info.GetTagValue("language") != null;
    }
    
    [CanBeNull]
    public static ITemplateParameter GetParameter(this ITemplateInfo info, string name)
    {
      // Names match ignoring case, so "Framework" finds a parameter named "framework".
      return info.Parameters.SingleItem(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }   

    public static bool IsDotNetCore(this ITemplateInfo info)
    {
      // The prefixes are matched case-sensitively, and a null group identity gives false.
      return info.GroupIdentity != null && (info.GroupIdentity.StartsWith("Microsoft.") || info.GroupIdentity.StartsWith("Aspire."));
    }

    public static string GetMiddleOption(this List<RdProjectTemplateGroupOption> options)
    {
      // For 4 options the center is 2, for 3 it is 1 and for 1 it is 0; an index past
      // the end falls back to the last option.
      var center = (int)Math.Floor(1.0 * options.Count / 2);
      // With an empty list the center is 0, so this branch runs, and Enumerable.Last throws
      // InvalidOperationException.
      if (center < 0 || center >= options.Count)
        return options.Last().Option;
      return options[center].Option;
    }
  }
}
