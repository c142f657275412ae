/*
 * Builds the framework choice for a template and decides the list of target frameworks to offer
 * from the template's own data. A special default mark such as a full, standard or portable
 * framework mark, optionally with a version range, asks the machine's framework provider for
 * installed versions. Choice lists are copied as they are, widened with older versions for some
 * common template families, or, when the template has an override parameter, replaced by all known
 * versions up to the newest choice. Each option carries the remaining parameters, built with the
 * chosen name stored in a copy of the context, so later parameters such as the profile see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.platforms;
using JetBrains.Diagnostics;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Abstractions;
using NuGet.Frameworks;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions
{
  public class TargetFrameworkParameter : DotNetTemplateParameter
  {
    /// <summary>
    /// When the offered list goes beyond the template's own choices, the answer is sent under this
    /// parameter name instead of the framework name.
    /// </summary>
    private const string TargetFrameworkOverride = "TargetFrameworkOverride";

    private readonly RiderTargetFrameworkProvider myTargetFrameworkProvider;

    /// <summary>
    /// The framework parameter is matched under either name.
    /// </summary>
    public override string[] TemplateNames => new []{Name, TargetFrameworkOverride};

    public TargetFrameworkParameter([NotNull] RiderTargetFrameworkProvider targetFrameworkProvider) : base("Framework", Resources.Strings.Framework_Text)
    {
      myTargetFrameworkProvider = targetFrameworkProvider;
    }

    public override Model.RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      var info = expander.TemplateInfo;
      var parameter = info.GetParameter(Name);
      if (parameter == null) return factory.CreateNextParameters(new []{expander}, index + 1, context);
      // The out values are set during the enumeration call. The identifier is non-null only for
      // the special marks, and the override flag decides the name the group is sent under.
      var versions = GetFrameworkVersions(info, parameter, out var frameworkIdentifier, out var useTargetFrameworkOverride).ToList();
      if (versions.IsEmpty())
      {
        var next = factory.CreateNextParameters(new []{expander}, index + 1, context);
        // Only a missing full framework gets the platform-specific message, link and hints. Every
        // other empty case gets the generic text.
        if (frameworkIdentifier == FrameworkIdentifier.NetFramework)
          return new Model.RdProjectTemplateInvalidParameter(Name, PresentableName, GetNoTargetFrameworksMessage(), null, GetNoTargetFrameworksLink(), GetNoTargetFrameworksLinkMessage(), GetNoTargetFrameworksLinkMessageAdditions(), next);
        return new Model.RdProjectTemplateInvalidParameter(Name, PresentableName, Resources.Strings.TargetFrameworksNotFoundOnTheMachine_Text, null, null, null, null, next);
      }
      var options = new List<Model.RdProjectTemplateGroupOption>();
      foreach (var version in versions)
      {
        // A fresh copy per option keeps one option's choice from leaking into another. The
        // initializer uses Add, so the context must not already hold this name.
        var dictionary = new Dictionary<string, string>(context) {{Name, version.Name}};
        var content = factory.CreateNextParameters(new []{expander}, index + 1, dictionary);
        options.Add(new Model.RdProjectTemplateGroupOption(version.Name, version.Presentation, version.Warning, content));
      }

      // The first version is the default, so the ordering produced by the version lookup decides
      // what is preselected.
      return new Model.RdProjectTemplateGroupParameter(useTargetFrameworkOverride
        ? TargetFrameworkOverride
        : Name, PresentableName, versions.First().Name, Tooltip, options);
    }
    
    
    
    /// <summary>
    /// Returns the offered versions and reports through out values which identifier was used and
    /// whether the override name is needed. The override flag starts false and becomes true only on
    /// the paths that add names the template does not list itself.
    /// </summary>
    private IEnumerable<FrameworkVersionName> GetFrameworkVersions([NotNull] ITemplateInfo info, [NotNull] ITemplateParameter frameworkParameter, out FrameworkIdentifier identifier, out bool useTargetFrameworkOverride)
    {
      var tfo = info.GetParameter(TargetFrameworkOverride);
      useTargetFrameworkOverride = false;
      var special = ExtractSpecialTargetFrameworkMark(frameworkParameter, out var min, out var max);
      if (special == "<FullTargetFramework>")
      {
        identifier = FrameworkIdentifier.NetFramework;
        return GetKnownFrameworkVersions(identifier, min, max);
      }
      if (special == "<NetStandardFramework>")
      {
        identifier = FrameworkIdentifier.NetStandart;
        return GetKnownFrameworkVersions(identifier, min, max);
      }
      if (special == "<PCLTargetFramework>")
      {
        identifier = FrameworkIdentifier.Portable;
        return GetKnownFrameworkVersions(identifier, min, max);
      }
  
      // From here on the list comes from the template's choices, not from a special mark.
      identifier = null;
      
      // Without choices, the only option is the parsed default value. If that value cannot be
      // parsed, nothing is offered.
      if (frameworkParameter.Choices == null)
      {
        var defaultName = GetDefaultFramework(frameworkParameter);
        return defaultName != null ? new[] {defaultName} : EmptyList<FrameworkVersionName>.Instance;
      }
      var templatesIdentityEndsWithVersion = new List<string>()
      {
        "6.0", "7.0", "8.0"
      };
      // The version suffix check looks at the template identity, not at the choice values.
      var isTemplateIdentityEndsWithVersion = templatesIdentityEndsWithVersion.Any(x => info.Identity.EndsWith(x));
      if (isTemplateIdentityEndsWithVersion)
      {
        var isMicrosoftConsoleClassLibOrWinFormsOrTest = info.Identity.StartsWith("Microsoft.Common.Console.")
                                                         || info.Identity.StartsWith(
                                                           "Microsoft.Common.Library.")
                                                         || info.Identity.StartsWith(
                                                           "Microsoft.Common.WinForms.")
                                                         || info.Identity.StartsWith("Microsoft.Test.")
                                                         || info.Identity.StartsWith("NUnit3.");
        if (isMicrosoftConsoleClassLibOrWinFormsOrTest)
        {
          var fixedClassLibRest = new List<FrameworkVersionName>();
          foreach (var parameterValue in frameworkParameter.Choices)
          {
            var key = parameterValue.Key;
            // Library templates whose identity ends in 7.0 or 8.0 drop netstandard choices
            // entirely.
            if (info.Identity.StartsWith("Microsoft.Common.Library")
                && ((info.Identity.EndsWith("7.0") || info.Identity.EndsWith("8.0")) && key.StartsWith("netstandard")))
            {
              
              continue;
            }
            fixedClassLibRest.Add(new FrameworkVersionName(key, key));
            var list = new List<Pair<string, string>>();
            list.Add(Pair.Of("7.0", "6.0"));
            list.Add(Pair.Of("8.0", "7.0"));
            list.Add(Pair.Of("8.0", "6.0"));
            // Each pair derives an older name from a newer one. For example, the key "net8.0"
            // skips the first pair, then yields "net7.0" and "net6.0" if they are not already
            // listed. The added names need the override parameter, so without it they are skipped.
            // Identities containing Playwright in any case never get them.
            foreach (var pair in list)
            {
              var fixedKey = key.Replace(pair.First, pair.Second);
              if (!info.Identity.Contains("Playwright", StringComparison.OrdinalIgnoreCase) && key.Contains(pair.First) && fixedClassLibRest.Where(x => x.Name == fixedKey).IsEmpty())
              {
                if (tfo == null)
                {
                  continue;
                }
                fixedClassLibRest.Add(new FrameworkVersionName(fixedKey, fixedKey));
                useTargetFrameworkOverride = true;
              }
            }
          }
          // show "netN" versions first on the list
          return fixedClassLibRest.OrderBy(x => Regex.IsMatch(x.Name, "net\\d") ? 0 : 1).ThenByDescending(x => x.Presentation).ToList();
        }
      }
      if (tfo != null)
      {
        try
        {
          // Choices are grouped by framework identifier, keeping every parsed version. A choice
          // that fails to parse ends in the catch below.
          var lookup = frameworkParameter.Choices.Select(x => NuGetFramework.Parse(x.Key)).ToLookup(
            x => new FrameworkIdentifier(x.Framework), x => x.Version);
          var result = new List<FrameworkVersionName>();
          foreach (var xs in lookup)
          {
            // The upper bound keeps the newest choice's major and minor and sets build and
            // revision to int.MaxValue, so every patch of that release is included. The lower
            // bound is 0.0, so older known versions are offered too.
            var maxVersion = new Version(xs.Max().Major, xs.Max().Minor, int.MaxValue, int.MaxValue);
            var minVersion = xs.Min();
            foreach (var versionName in GetKnownFrameworkVersions(xs.Key, new Version(0, 0), maxVersion, true))
            {
              // The first digit run in the name is compared with the smallest choice's major. For
              // example, with choices net8.0 only, a known net6.0 gets the warning because 6 is
              // less than 8. The classlib and console short names never get it.
              if (int.TryParse(Regex.Match(versionName.Name, @"\d+").Value, out var intValue) && intValue < minVersion.Major)
              {
                if (info.ShortName != ("classlib") && info.ShortName != ("console"))
                {
                  versionName.Warning = Resources.Strings.TargetFrameworkVersionIsLowerThanDotnet_Text;
                }
              }
              if (info.Identity.StartsWith("Microsoft.Common.WPF") && info.Identity.EndsWith("8.0") && intValue <= 5)
              {
                continue; 
              }
              result.Add(versionName);
            }
          }
          // Equality ignores Warning, so the default is added only when no entry with the same
          // name and presentation is present.
          var defaultFramework = GetDefaultFramework(frameworkParameter);
          if (defaultFramework != null && !result.Contains(defaultFramework))
          {
            result.Add(defaultFramework);
          }

          useTargetFrameworkOverride = true;
          return result;
        }
        catch (Exception e)
        {
          // After a failure the override flag is still false, and the raw choices below are
          // offered instead.
          Logger.GetLogger<TargetFrameworkParameter>().LogExceptionSilently(e);
        }
      }
      return frameworkParameter.Choices.Select(x => new FrameworkVersionName(x.Key, x.Key));
    }

    [CanBeNull]
    private FrameworkVersionName GetDefaultFramework([NotNull] ITemplateParameter frameworkParameter)
    {
      // The default is parsed as a framework name and turned back into one display entry through
      // the same naming rules as the known versions. Any failure is logged and gives null.
      var frameworkParameterDefaultValue = frameworkParameter.DefaultValue;
      try
      {
        var parse = NuGetFramework.Parse(frameworkParameterDefaultValue);
        var targetFrameworkId = TargetFrameworkId.Create(parse);
        var frameworkIdentifier = targetFrameworkId.GetFrameworkIdentifier();
        var presentableVersion = RiderTargetFrameworkProvider.PresentVersion(targetFrameworkId.Version, frameworkIdentifier);
        return CreateFrameworkVersionNames(frameworkIdentifier, false, presentableVersion).FirstOrDefault();
      }
      catch (Exception e)
      {
        Logger.GetLogger<TargetFrameworkParameter>().LogExceptionSilently(e);
        return null;
      }
      
    }

    /// <summary>
    /// Names are taken from the provider's versions within min and max, then duplicates are removed
    /// by name and presentation.
    /// </summary>
    private IEnumerable<FrameworkVersionName> GetKnownFrameworkVersions(
      [NotNull] FrameworkIdentifier frameworkIdentifier, [CanBeNull] Version min, [CanBeNull] Version max,
      bool useCoreFormatForFullTargetFramework = false) =>
      myTargetFrameworkProvider.GetVersions(true, frameworkIdentifier, min, max)
        .SelectMany(version => CreateFrameworkVersionNames(frameworkIdentifier, useCoreFormatForFullTargetFramework, @version)).Distinct();

    /// <summary>
    /// Builds the entry name from the identifier and a version string that may start with "v". For
    /// example, standard v2.0 gives netstandard2.0 for both name and presentation. Core v3.1 gives
    /// netcoreapp3.1, while v10.0 gives net10.0 because the pattern needs a dot or the end right
    /// after the digit.
    /// </summary>
    private static IEnumerable<FrameworkVersionName> CreateFrameworkVersionNames(FrameworkIdentifier frameworkIdentifier,
      bool useCoreFormatForFullTargetFramework, string version)
    {
      var name = frameworkIdentifier.PresentableName + " " + version;
      if (frameworkIdentifier == FrameworkIdentifier.NetStandart)
        return new[] {new FrameworkVersionName("netstandard" + version.RemoveStart("v"), 
          "netstandard" + version.RemoveStart("v"))};
      if (frameworkIdentifier == FrameworkIdentifier.NetCoreApp)
      {
        if (Regex.IsMatch(version, @"^v[123](\.|$)"))
          return new[] {new FrameworkVersionName("netcoreapp" + version.RemoveStart("v"),
          "netcoreapp" + version.RemoveStart("v"))};
        return new[] {new FrameworkVersionName("net" + version.RemoveStart("v"),
          "net" + version.RemoveStart("v"))};
      }
      // In core format a full framework v4.7.2 becomes the name net472, while the presentation
      // keeps the identifier's presentable name and version. Without core format the raw version
      // is the name.
      if (frameworkIdentifier == FrameworkIdentifier.NetFramework & useCoreFormatForFullTargetFramework)
        return new []{new FrameworkVersionName("net" + version.RemoveStart("v").Replace(".",""), name)};
      return new[] {new FrameworkVersionName(version, name)};
    }
    
    /// <summary>
    /// Splits a default value such as "&lt;FullTargetFramework&gt;[4.5-4.8]" into the mark, min 4.5
    /// and max 4.8. A missing bound or a failed parse falls back to 0.0 or int.MaxValue.0. A value
    /// that does not start with an angle-bracket mark matches none of the marks checked by the
    /// caller.
    /// </summary>
    private static string ExtractSpecialTargetFrameworkMark([NotNull] ITemplateParameter frameworkParameter, out Version min, out Version max)
    {
      Version ParseVersion(Match m, string name, Version @default)
      {
        Version.TryParse(m.Groups[name].Value.Replace("v", string.Empty), out var version);
        return version ?? @default;
      }
      
      var match = Regex.Match(frameworkParameter.DefaultValue, @"^(?<Name><[\w\d_]+>)(\[(?<min>[\w\d_.]+)?\-(?<max>[\w\d_.]+)?\])?$");
      min = ParseVersion(match, "min", Version.Parse("0.0"));
      max = ParseVersion(match, "max", Version.Parse($"{int.MaxValue}.0"));
      return match.Groups["Name"].Value;
    }

    private static string GetNoTargetFrameworksLink()
    {
      // Each of the four platform helpers covers only Windows, macOS and Linux, and throws
      // ArgumentOutOfRangeException on any other runtime platform.
      switch (PlatformUtil.RuntimePlatform)
      {
        case JetPlatform.Windows:
          return "https://www.microsoft.com/net/targeting";
        case JetPlatform.MacOsX:
          return "https://www.mono-project.com/download/stable/#download-mac";
        case JetPlatform.Linux:
          return "https://www.mono-project.com/download/stable/#download-lin";
      }

      throw new ArgumentOutOfRangeException();
    }
    
    private static string GetNoTargetFrameworksMessage()
    {
      switch (PlatformUtil.RuntimePlatform)
      {
        case JetPlatform.Windows:
          return Resources.Strings.NETFrameworkDeveloperPackIsNotFound_Text;
        case JetPlatform.MacOsX:
          return Resources.Strings.MonoIsNotFound_Text;
        case JetPlatform.Linux:
          return Resources.Strings.MonoIsNotFound_Text;
      }

      throw new ArgumentOutOfRangeException();
    }

    private static string GetNoTargetFrameworksLinkMessage()
    {
      switch (PlatformUtil.RuntimePlatform)
      {
        case JetPlatform.Windows:
          return Resources.Strings.DownloadNETFrameworkDeveloperPack_Text;
        case JetPlatform.MacOsX:
          return Resources.Strings.DownloadMono_Text;
        case JetPlatform.Linux:
          return Resources.Strings.DownloadMono_Text;
      }

      throw new ArgumentOutOfRangeException();
    }

    private static string GetNoTargetFrameworksLinkMessageAdditions()
    {
      switch (PlatformUtil.RuntimePlatform)
      {
        case JetPlatform.Windows:
          return Resources.Strings.LatestVersionIsRecommended_Text;
        case JetPlatform.MacOsX:
          return Resources.Strings.TheLatestStableReleaseIsRecommended_Text;
        case JetPlatform.Linux:
          return Resources.Strings.TheLatestStableMonoCompletePackageIs_Text;
      }

      throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Equality and hashing use Name and Presentation only. Warning is mutable and left out, so
    /// Distinct and Contains treat warned and unwarned entries alike.
    /// </summary>
    private class FrameworkVersionName : IEquatable<FrameworkVersionName>
    {
      public FrameworkVersionName([NotNull] string name, [NotNull] string presentation)
      {
        Name = name;
        Presentation = presentation.IMPORTANT_TODO();
      }

      [NotNull]
      public string Name { get; }
      
      [NotNull]
      public string Presentation { get; }

      [CanBeNull]
      public string Warning { get; set; }

      #region Equality members

      public bool Equals(FrameworkVersionName other)
      {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        return string.Equals(Name, other.Name) && string.Equals(Presentation, other.Presentation);
      }

      public override bool Equals(object obj)
      {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((FrameworkVersionName) obj);
      }

      public override int GetHashCode()
      {
        unchecked
        {
          return (Name.GetHashCode() * 397) ^ Presentation.GetHashCode();
        }
      }

      #endregion
    }
  }
}
