/*
 * Adds two template groups to the .NET new-project dialog: a platform choice read from the
 * "XamarinPlatform" tag and a code-sharing choice read from the "SharedCode" tag. Each provider
 * returns one group per Get call. The groups stay visible even when a single template matches.
 * Each group decides how its options are sorted and which one is preselected.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Templates
{
  [ShellComponent]
  public class XamarinPlatformGroupProvider : IDotNetTemplateGroupProvider
  {
    private const string XamarinPlatformTag = "XamarinPlatform";
    /// <summary>
    /// Priority 5 for the platform group, compared with 20 for the shared-code group.
    /// </summary>
    public int Priority => 5;

    public IReadOnlyCollection<DotNetTemplateGroup> Get()
    {
      return new DotNetTemplateGroup[] {new XamarinPlatformGroup()};
    }

    private class XamarinPlatformGroup : DotNetTemplateGroup
    {
      public XamarinPlatformGroup() : base(Strings.Platform_GroupName, null)
      {
      }

      protected override bool ShowIfSingleTemplate => true;

      protected override IComparer<string> OptionsComparer
      {
        get
        {
          // Options starting with "Cross" or "Xamarin" are compared under the key "A", so they
          // sort together ahead of most other options; null or empty options keep their own value.
          return DelegatingComparer<string, string>.Create(
            x => StringUtil.IsNullOrEmpty(x) ? x : x.StartsWith("Cross") || x.StartsWith("Xamarin") ? "A" : x,
            base.OptionsComparer);
        }
      }

      protected override string GetOption(ITemplateInfo info)
      {
        // The option shown for a template is its tag value, so templates with the same tag value
        // fall into one option.
        return info.GetTagValue(XamarinPlatformTag);
      }
    }
  }

  [ShellComponent]
  public class XamarinSharedCodeGroupProvider : IDotNetTemplateGroupProvider
  {
    private const string XamarinSharedCodeTag = "SharedCode";
    public int Priority => 20;

    public IReadOnlyCollection<DotNetTemplateGroup> Get()
    {
      return new DotNetTemplateGroup[] {new XamarinSharedCodeGroup()};
    }

    private class XamarinSharedCodeGroup : DotNetTemplateGroup
    {
      public XamarinSharedCodeGroup() : base(Strings.CodeSharing_GroupName, Strings.TypeOfProjectForSharedCode_ToolTip)
      {
      }

      protected override bool ShowIfSingleTemplate => true;

      protected override string GetOption(ITemplateInfo info)
      {
        return info.GetTagValue(XamarinSharedCodeTag);
      }

      protected override string GetDefaultOption(IReadOnlyCollection<string> options)
      {
        // Preselects ".NET Standard", matched without regard to case, when SingleItem finds it
        // among the options.
        var dotNetStandard =
          options.SingleItem(x => x.Equals(".NET Standard", StringComparison.OrdinalIgnoreCase));

        // Otherwise, or when SingleItem returns null, the base class picks the default.
        return dotNetStandard ?? base.GetDefaultOption(options);
      }
    }
  }
}
