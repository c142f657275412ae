/*
 * Defines two template wizard parameters for Xamarin Apple projects: the target OS API for iOS,
 * macOS and tvOS, and the iOS device family. Both work as links in a chain. A template that lacks
 * the parameter is skipped by asking the factory for the parameters at index + 1. Otherwise each
 * option carries its own child content, built from the remaining parameters. The result is a tree
 * with one branch per option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Templates
{
  public class AppleApiParameter : DotNetTemplateParameter
  {
    private readonly ApplePlatformInfo[] myPlatforms;

    public AppleApiParameter([NotNull] string name, [NotNull] string presentableName, [CanBeNull] string tooltip,
      ApplePlatformInfo[] platforms) : base(name, presentableName, tooltip)
    {
      myPlatforms = platforms;
    }

    public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
      IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      // Skips this step without adding an option group when the template does not declare this
      // parameter.
      if (expander.TemplateInfo.GetParameter(Name) == null)
        return factory.CreateNextParameters(new[] {expander}, index + 1, context);

      var options = new List<RdProjectTemplateGroupOption>();
      // Options are listed newest first, so options.First() below picks the highest version as the
      // default; platforms must be non-empty for First() to succeed.
      foreach (var platform in myPlatforms.OrderByDescending(x => x.Version))
      {
        var value = platform.ToVersionString();
        // Each branch copies the context and records its own version under this parameter's name,
        // so later parameters see the choice made on their branch.
        var newContext = new Dictionary<string, string>(context) {{Name, value}};

        var childContent = factory.CreateNextParameters(new[] {expander}, index + 1, newContext);
        options.Add(new RdProjectTemplateGroupOption(value, (platform.Name + " " + value).TODO(), null,
          childContent));
      }

      return new RdProjectTemplateGroupParameter(Name, PresentableName, options.First().Option, Tooltip, options);
    }

    /// <summary>
    /// Shared static instances; the three differ only in name, texts and platform list.
    /// </summary>
    public static readonly AppleApiParameter IOSApiParameter = new AppleApiParameter(
      "TargetIOSAPI", Strings.TargetIOSAPI_Text,
      Strings.MinimumIOSVersionToSupport_ToolTip, ApplePlatformInfo.IOSPlatforms);

    public static readonly AppleApiParameter MacOSApiParameter = new AppleApiParameter(
      "TargetMacOSAPI", Strings.TargetMacOSAPI_Text,
      Strings.MinimumMacOSVersionToSupport_ToolTip, ApplePlatformInfo.MacOSPlatforms);

    public static readonly AppleApiParameter TvOSApiParameter = new AppleApiParameter(
      "TargetTvOSAPI", Strings.TargetTvOSAPI_Text,
      Strings.MinimumTvOSVersionToSupport_ToolTip, ApplePlatformInfo.TvOSPlatforms);
  }

  public class IOSDeviceFamilyParameter : DotNetTemplateParameter
  {
    public const string ParameterName = "IOSDeviceFamily";

    /// <summary>
    /// Each value is an XML fragment of integer elements; "Universal" holds both fragments that
    /// iPhone and iPad hold singly.
    /// </summary>
    private readonly DeviceFamilyOption[] myDeviceFamilyOptions = new[]
    {
      new DeviceFamilyOption("Universal".TODO(),
        "<integer>1</integer><integer>2</integer>"),
      new DeviceFamilyOption("iPhone".NON_LOCALIZABLE(), "<integer>1</integer>"),
      new DeviceFamilyOption("iPad".NON_LOCALIZABLE(), "<integer>2</integer>")
    };

    public IOSDeviceFamilyParameter() : base(ParameterName, Strings.DeviceFamily_Text, null)
    {
    }

    public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
      IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      if (expander.TemplateInfo.GetParameter(Name) == null)
        return factory.CreateNextParameters(new[] {expander}, index + 1, context);

      var options = new List<RdProjectTemplateGroupOption>();
      foreach (var option in myDeviceFamilyOptions)
      {
        // Unlike AppleApiParameter, the context is not changed here, so every branch builds the
        // same follow-up parameters.
        var childContent = factory.CreateNextParameters(new[] {expander}, index + 1, context);
        options.Add(new RdProjectTemplateGroupOption(option.Xml, option.Title, null, childContent));
      }

      // The first entry, "Universal", is the default.
      var defaultValue = myDeviceFamilyOptions[0].Xml;

      return new RdProjectTemplateGroupParameter(Name, PresentableName, defaultValue, Tooltip, options);
    }

    private class DeviceFamilyOption
    {
      public string Title { get; }
      public string Xml { get; }

      public DeviceFamilyOption(string title, string xml)
      {
        Title = title;
        Xml = xml;
      }
    }
  }
}
