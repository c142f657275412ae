/*
 * Shell component that contributes a single "langVersion" parameter to .NET project templates. For
 * a template parameter of that name whose template is tagged C# or VB, it builds a choice option.
 * The option lists the language versions the solution toolset supports, newest first, after a
 * default choice with an empty value. In every other case it returns null. The other CreateContent
 * overload adds nothing itself and passes on to the next parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.ProjectModel.Properties.VB;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi.CSharp.Impl;
using JetBrains.MelbeTra.Psi.VB.Impl;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;

[ShellComponent]
public class LanguageVersionParameterProvider : IDotNetTemplateParameterProvider
{
  public int Priority => 10;

  public IReadOnlyCollection<DotNetTemplateParameter> Get()
  {
    return new[]
    {
      new LanguageVersionParameter()
    };
  }

  private class LanguageVersionParameter : DotNetTemplateParameter
  {
    public LanguageVersionParameter()
      : base("langVersion", Strings.LanguageVersion_Text)
    {
    }

    /// <summary>
    /// Produces no content for this parameter on this path; it asks the factory for the parameters
    /// from index + 1 onward.
    /// </summary>
    public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index,
      IDictionary<string, string> context)
    {
      return factory.CreateNextParameters(new[] { expander }, index + 1, context);
    }

    public override RdProjectTemplateOption CreateContent(ITemplateInfo templateInfo, ITemplateParameter templateParameter,
      Dictionary<string, object> context)
    {
      // The comparison ignores case, so a template parameter named "LangVersion" also matches.
      if (!templateParameter.Name.Equals(Name, StringComparison.OrdinalIgnoreCase))
        return null;
      // The toolset must be in the context under the "ISolutionToolset" key; a missing entry or
      // another type gives null.
      if (!(context.GetValueSafe("ISolutionToolset") is ISolutionToolset solutionToolset))
        return null;
      var language = templateInfo.GetTagValue("language");
      if (language == null)
        return null;

      // Lowercasing lets the tags "C#" and "VB" match; any other language, such as "F#", gets no
      // option.
      switch (language.ToLower())
      {
        case "c#":
          return CreateLangVersionParameter(GetCSharpLanguageVersions(solutionToolset));
        case "vb":
          return CreateLangVersionParameter(GetVBLanguageVersions(solutionToolset));
        default:
          return null;
      }
    }

    /// <summary>
    /// Keeps every enum value the toolset reports as available and sorts them descending. Each is
    /// paired with its compilation-option string and a presentation built from bullet, human and
    /// user value strings.
    /// </summary>
    private List<Pair<string, string>> GetCSharpLanguageVersions([NotNull] ISolutionToolset solutionToolset)
    {
      var csharpHelper = new CSharpLanguageLevelHelper(Logger.GetLogger<DotNetTemplatesIntegration>(), solutionToolset);
      return EnumEx.GetValues<CSharpLanguageVersion>()
        .Where(it => csharpHelper.IsAvailable(it))
        .OrderByDescending()
        .Select(x => Pair.Of(x.ToCompilationOption(),
          csharpHelper.GetPresentation(x, LanguageVersionPresentationOptions.Bullet |
                                          LanguageVersionPresentationOptions.HumanValueString |
                                          LanguageVersionPresentationOptions.UserValueString)))
        .ToList();
    }

    /// <summary>
    /// Same as the C# list but for VB versions, using the VB language level helper.
    /// </summary>
    private List<Pair<string, string>> GetVBLanguageVersions([NotNull] ISolutionToolset solutionToolset)
    {
      var vbHelper = new VBLanguageLevelHelper(Logger.GetLogger<DotNetTemplatesIntegration>(), solutionToolset);
      return EnumEx.GetValues<VBLanguageVersion>()
        .Where(it => vbHelper.IsAvailable(it))
        .OrderByDescending()
        .Select(x => Pair.Of(x.ToCompilationOption(),
          vbHelper.GetPresentation(x, LanguageVersionPresentationOptions.Bullet |
                                      LanguageVersionPresentationOptions.HumanValueString |
                                      LanguageVersionPresentationOptions.UserValueString)))
        .ToList();
    }

    /// <summary>
    /// A default choice with an empty value goes first, and the option's default value is also
    /// empty, so it starts selected. For example, versions 12 and 11 give default, 12, 11.
    /// </summary>
    private RdProjectTemplateOption CreateLangVersionParameter([NotNull] List<Pair<string, string>> languageVersions)
    {
      var choices = languageVersions
        .Select(x => new RdProjectTemplateChoice(x.First, x.Second))
        .Prepend(new RdProjectTemplateChoice("", Strings.DefaultLanguage_Text))
        .ToList();
      return new RdProjectTemplateChoiceOption("", choices, Name, PresentableName, null);
    }
  }
}
