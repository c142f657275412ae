/*
 * Builds the nested option levels of the .NET project template chooser. A DotNetTemplateGroup
 * splits the incoming template expanders by an option it derives from each template's info. For
 * each option it asks the factory to build the next level at index + 1, passing only that option's
 * expanders and a copied context that records the chosen option under the group's Name. Levels
 * with no real choice are skipped and handed straight to the next level. Parameter classes work
 * the same way on a single expander, giving one option per fixed value or template choice, each
 * with its own subtree. Providers expose the groups and parameters as shell components with a
 * Priority value.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Utils;


namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions
{
  // Represents template group, for example: `Language Group`, which contain groups such as C#, F#, VB, TypeScript.
  // When template group has only one option, `ShowIfSingleTemplate` can be used to force the group to show, otherwise
  // it would be hidden and replaced with the next group, if any.
  public abstract class DotNetTemplateGroup : DotNetTemplateItem
  {
    /// <summary>
    /// Option name shown for templates whose GetOption returned null, so they are gathered under
    /// one "other" entry.
    /// </summary>
    private static readonly string ourMiscOptionName = Strings.Other_Text;

    protected DotNetTemplateGroup([NotNull] string groupName, [CanBeNull] string tooltip)
      : base(groupName, tooltip)
    {
    }

    /// <summary>
    /// When false, a group whose templates all share one option is collapsed, and the next level is
    /// shown in its place.
    /// </summary>
    protected virtual bool ShowIfSingleTemplate => false;

    /// <summary>
    /// Null means the template has no value for this group; such templates fall into the
    /// ourMiscOptionName option.
    /// </summary>
    [CanBeNull]
    protected abstract string GetOption([NotNull] ITemplateInfo info);

    protected virtual IComparer<string> OptionsComparer => StringComparer.OrdinalIgnoreCase;

    [NotNull]
    protected virtual string GetDefaultOption([NotNull] IReadOnlyCollection<string> options)
    {
      // CreateContent only calls this with at least one option, already sorted by OptionsComparer,
      // so the base default is the first option in that order.
      return options.First();
    }

    public RdProjectTemplateContent CreateContent(IReadOnlyCollection<DotNetProjectTemplateExpander> expanders, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      // ToLookup accepts a null key, so templates without an option still form their own bucket.
      // Keys are compared case-sensitively here, not with OptionsComparer.
      var options = expanders.ToLookup(x => GetOption(x.TemplateInfo));
      // For example, three templates that all yield "C#" give one option. LanguageGroup still
      // shows it because it forces display, while the SDK group skips to index + 1. A single null
      // bucket is always skipped, even when display is forced.
      if (options.Count == 0 || (options.Count == 1 && (options.Single().Key == null || !ShowIfSingleTemplate)))
      {
        return factory.CreateNextParameters(expanders, index + 1, context);
      }

      var orderedOptions = options.Select(x => x.Key).OrderBy(x => x, OptionsComparer).ToList();

      var defaultOption = GetDefaultOption(orderedOptions);

      var groups = new List<RdProjectTemplateGroupOption>();
      foreach (var option in orderedOptions)
      {
        // Each option gets its own copy, so sibling subtrees never see each other's choice. The
        // collection initializer uses Add, so a context that already holds this group's Name
        // throws.
        var optionContext = new Dictionary<string, string>(context) { { Name, option } };
        // Only this option's expanders continue down, which narrows the template set at every
        // level.
        var content = factory.CreateNextParameters(options[option].ToList(), index + 1, optionContext);
        var optionName = option ?? ourMiscOptionName;
        // The resource key is derived from the option text. If no localized string exists, the raw
        // option text is displayed.
        var presentableName = JetResourceManager.GetString(typeof(Strings), GetLocalizationId(optionName)) ?? optionName.TODO();
        var groupOption = new RdProjectTemplateGroupOption(optionName, presentableName, null, content);
        groups.Add(groupOption);
      }

      // defaultOption is the option's raw name (it can be null in the base implementation), while
      // each option's displayed value is its optionName.
      return new RdProjectTemplateGroupParameter(Name, Name.IMPORTANT_TODO(), defaultOption, Tooltip, groups);
    }

    /// <summary>
    /// Encodes the option text so any characters become a valid resource key. For example, "C#" is
    /// UTF-8 bytes 0x43 0x23, which is base64 "QyM=" and becomes "Project_Template_Option_QyMEQ".
    /// </summary>
    private string GetLocalizationId(string presentableOptionName)
    {
      var base64Value = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(presentableOptionName));
      // Padding and the two non-alphanumeric base64 characters are replaced by letter pairs, so
      // the key holds only letters and digits.
      base64Value = base64Value.Replace("=", "EQ").Replace("+", "PL").Replace("/", "DV");
      return "Project_Template_Option_" + base64Value;
    }
  }

  [ShellComponent]
  public class DotNetSdkGroupProvider : IDotNetTemplateGroupProvider
  {
    private readonly DotNetTemplatesSdkCache mySDKCache;

    public int Priority => 5;

    public DotNetSdkGroupProvider(DotNetTemplatesSdkCache sdkCache)
    {
      mySDKCache = sdkCache;
    }

    public IReadOnlyCollection<DotNetTemplateGroup> Get()
    {
      return new[] { new DotNetSdkGroup(mySDKCache) };
    }

    /// <summary>
    /// Groups templates by the major.minor version of the SDK that the cache reports for each
    /// template.
    /// </summary>
    private class DotNetSdkGroup : DotNetTemplateGroup
    {
      private readonly DotNetTemplatesSdkCache myTemplatesSdkCache;

      public DotNetSdkGroup(DotNetTemplatesSdkCache templatesSdkCache)
        : base("SDK".NON_LOCALIZABLE(), null)
      {
        myTemplatesSdkCache = templatesSdkCache;
      }

      protected override string GetOption(ITemplateInfo info)
      {
        var sdk = myTemplatesSdkCache.Get(info);
        // A 0.0 version from the cache is shown as "Unknown". Otherwise, 8.0.100 becomes "8.0", so
        // patch releases share one option.
        if (sdk.Major == 0 && sdk.Minor == 0)
        {
          return "Unknown";
        }
        return $"{sdk.Major}.{sdk.Minor}";
      }

      protected override string GetDefaultOption(IReadOnlyCollection<string> options)
      {
        // The highest SDK is the default. Options are compared as versions, so "10.0" sorts above
        // "9.0", and "Unknown" sorts below any version.
        return options.OrderByDescending(x => Version.TryParse(x, out var version) ? version : null).First();
      }
    }
  }

  [ShellComponent]
  public class LanguageGroupProvider : IDotNetTemplateGroupProvider
  {
    public const string LanguageTag = "language";
    public int Priority => 30;

    public IReadOnlyCollection<DotNetTemplateGroup> Get()
    {
      return new[] { new LanguageGroup() };
    }

    /// <summary>
    /// Splits templates by their "language" tag and always shows the choice, even when only one
    /// language is present.
    /// </summary>
    private class LanguageGroup : DotNetTemplateGroup
    {
      public LanguageGroup()
        : base(Strings.Language_GroupName, null)
      {
      }

      protected override bool ShowIfSingleTemplate => true;

      protected override string GetOption(ITemplateInfo info)
      {
        // Templates without the tag yield null and land in the "other" option.
        return info.GetTagValue(LanguageTag);
      }
    }
  }

  [ShellComponent]
  public class TypeGroupProvider : IDotNetTemplateGroupProvider
  {
    public int Priority => 10;

    public IReadOnlyCollection<DotNetTemplateGroup> Get()
    {
      return new[] { new TypeGroup() };
    }

    private class TypeGroup : DotNetTemplateGroup
    {
      public TypeGroup()
        : base(Strings.Type_GroupName, null)
      {
      }

      /// <summary>
      /// The type is taken from the first source that applies: the Category tag, then known test
      /// framework identities, then the web template name, then the template name itself.
      /// </summary>
      protected override string GetOption(ITemplateInfo info)
      {
        var category = info.GetTagValue("Category");
        if (!category.IsNullOrWhitespace())
        {
          return category;
        }

        if (info.GroupIdentity != null)
        {
          if (info.GroupIdentity == "Microsoft.Test.xUnit")
            return "xUnit";

          if (info.GroupIdentity == "Microsoft.Test.MSTest")
            return "MSTest";

          if (info.GroupIdentity == "NUnit3.DotNetNew.Template")
            return "NUnit";

          if (info.GroupIdentity.StartsWith("Microsoft.Web") ||
              info.GroupIdentity.StartsWith("Microsoft.DotNet.Web"))
          {
            // Drops the "ASP.NET Core " prefix so web templates read as, for example, "Web API"
            // instead of "ASP.NET Core Web API".
            return info.Name.RemoveStart("ASP.NET Core ");
          }
        }

        // The lookup in CreateContent is case-sensitive, so this casing fix makes templates named
        // either way fall into one "Class Library" option.
        if (info.Name.Contains("Class library"))
          return info.Name.Replace("Class library", "Class Library");

        return info.Name;
      }

      /// <summary>
      /// Known preferred types win in this fixed order. Otherwise the first option in sorted order
      /// is the default.
      /// </summary>
      protected override string GetDefaultOption(IReadOnlyCollection<string> options)
      {
        if (options.Contains("NUnit"))
          return "NUnit";

        if (options.Contains("xUnit"))
          return "xUnit";

        if (options.Contains("WPF Application"))
          return "WPF Application";

        // "Empty" is preferred only when all three web template types are offered together.
        if (options.Contains("Empty") && options.Contains("Web API") && options.Contains("Web App")) // Web Template
          return "Empty";

        return options.First();
      }
    }
  }

  [ShellComponent]
  public class AuthenticationParameterProvider : IDotNetTemplateParameterProvider
  {
    public int Priority => 20;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
      return new[] { new AuthenticationParameter() };
    }

    /// <summary>
    /// Offers one option per choice of the template's "Auth" parameter. Each option leads to the
    /// same next level for the single expander.
    /// </summary>
    private class AuthenticationParameter : DotNetTemplateParameter
    {
      public AuthenticationParameter()
        : base("Auth", Strings.Auth_Text, Strings.AuthenticationType_ToolTip)
      {
      }

      public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
          IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
      {
        var parameter = expander.TemplateInfo.GetParameter(Name);
        // Templates without choices for this parameter produce no level here, and building
        // continues at index + 1.
        if (parameter?.Choices == null || parameter.Choices.IsEmpty())
        {
          return factory.CreateNextParameters(new[] { expander }, index + 1, context);
        }

        var options = new List<RdProjectTemplateGroupOption>();
        foreach (var choice in parameter.Choices)
        {
          // Unlike groups, the context is passed unchanged, and every choice rebuilds the subtree
          // from the same expander.
          var content = factory.CreateNextParameters(new[] { expander }, index + 1, context);
          // The display name falls back to the description when blank. If that is null too, the
          // choice key is displayed.
          var value = !choice.Value.DisplayName.IsNullOrWhitespace() ? choice.Value.DisplayName : choice.Value.Description;
          options.Add(new RdProjectTemplateGroupOption(choice.Key, value.IMPORTANT_TODO() ?? choice.Key.IMPORTANT_TODO(), null, content));
        }

        // The default comes from the template's own parameter default, not from the first choice.
        return new RdProjectTemplateGroupParameter(Name, PresentableName, parameter.DefaultValue, Tooltip, options);
      }
    }
  }

  [ShellComponent]
  public class BenchmarkDotNetParameterProvider : IDotNetTemplateParameterProvider
  {
    public int Priority => 100;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
      return new[] { new BenchmarkDotNetTypeTemplateParameter() };
    }

    private class BenchmarkDotNetTypeTemplateParameter : DotNetTemplateParameter
    {
      private class BenchmarkDotNetTypeOption
      {
        public string Value { get; }
        public string Presentation { get; }

        public BenchmarkDotNetTypeOption(string value, string presentation)
        {
          Value = value;
          Presentation = presentation;
        }
      }

      /// <summary>
      /// Array order sets the display order, and the first entry ("true", a runnable application)
      /// is the default.
      /// </summary>
      private readonly BenchmarkDotNetTypeOption[] myTypeOptions =
      {
        new BenchmarkDotNetTypeOption("true", Strings.RunnableApplication_Text),
        new BenchmarkDotNetTypeOption("false", Strings.ClassLibrary_Text)
      };

      public BenchmarkDotNetTypeTemplateParameter()
        : base("consoleApp", Strings.DotnetTemplateParameter_Type_Text, "".NON_LOCALIZABLE())
      {
      }

      public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
        IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
      {
        // Only templates that declare "consoleApp" and belong to the "BenchmarkDotNet" group get
        // this level. All others pass through to index + 1.
        if (expander.TemplateInfo.GetParameter(Name) == null ||
            expander.TemplateInfo.GroupIdentity != "BenchmarkDotNet")
        {
          return factory.CreateNextParameters(new[] { expander }, index + 1, context);
        }

        var list = new List<RdProjectTemplateGroupOption>();

        foreach (var typeOption in myTypeOptions)
        {
          var nextContent = factory.CreateNextParameters(new[] { expander }, index + 1, context);
          list.Add(new RdProjectTemplateGroupOption(typeOption.Value, typeOption.Presentation, null, nextContent));
        }

        var defaultVal = myTypeOptions[0].Value;
        return new RdProjectTemplateGroupParameter(Name, PresentableName, defaultVal, Tooltip, list);
      }
    }
  }
}
