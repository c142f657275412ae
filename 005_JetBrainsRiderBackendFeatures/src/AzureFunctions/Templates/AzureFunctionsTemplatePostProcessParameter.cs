// MelbeTra disable InconsistentNaming
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates;
using JetBrains.Rider.Backend.Features.AzureFunctions.WorkerModel;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Templates
{
  /// <summary>
  /// This <see cref="IProjectTemplatePostProcessParameter"/> implementation creates additional Azure Functions file,
  /// depending on template parameters. Both parameters may be matched:
  ///   * TriggerType: one of the <see cref="AzureFunctionsTriggerType"/> situated in a template xml file.
  ///   * Language: one of the <see cref="AzureFunctionsLanguage"/> situated in a template xml file.
  /// This class exposes both parameters as project templates additional parameters. This parameters will be valid only
  /// if they're filled.
  /// </summary>
  [ShellComponent]
  public class AzureFunctionsTemplatePostProcessParameter : IProjectTemplatePostProcessParameter
  {
    
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(AzureFunctionsTemplatePostProcessParameter));
    private const string ParameterName = "AzureFunctionsTriggerType";
    /// <summary>
    /// Every file created here uses the isolated worker model, whatever the template.
    /// </summary>
    private const AzureFunctionsWorkerModel WorkerModel = AzureFunctionsWorkerModel.Isolated;

    /// <summary>
    /// Collects the Azure Functions trigger type parameter for all
    /// project templates associated with this <see cref="IProjectTemplatePostProcessParameter"/>.
    /// </summary>
    /// <param name="parameters">Project Template api parameters.</param>
    /// <returns>Azure Function Template Parameter which contains the trigger type, or null when it is not filled.</returns>
    public string GetPostProcessParameter(Dictionary<string, string> parameters)
      {
        // A missing or empty trigger type yields null, so no post-process parameter is recorded.
        var triggerTypeParameter = parameters.GetValueSafe(ParameterName);
        if (StringUtil.IsNullOrEmpty(triggerTypeParameter)) return null;
        // PostProcess parses this back. For example, "AzureFunctionsTriggerType=Http-CSharp"
        // carries trigger "Http" and language "CSharp".
        return $"{ParameterName}={triggerTypeParameter}";
            }

    public void PostProcess(ISolution solution, ICollection<IProject> projects, ICollection<string> parameters)
    {
      // If no parameter matches, nothing is created.
      var parsed = parameters.SingleItem(x => x.StartsWith(ParameterName));
      if (parsed == null) return;
      
      var argumentString = parsed.SubstringAfter("=");
      // The value is "<trigger>-<language>", split at the dash.
      var triggerInString = argumentString.SubstringBefore("-");
      var languageInString = argumentString.SubstringAfter("-");

      // A value that won't parse only logs a warning and skips file creation, so project creation
      // still goes ahead.
      if (!Enum.TryParse(triggerInString, out AzureFunctionsTriggerType trigger))
      {
        ourLogger.Warn($"Cannot parse '{triggerInString}' as AzureFunctionsTriggerType");
        return;
      }

      if (!Enum.TryParse(languageInString, out AzureFunctionsLanguage lang))
      {
        ourLogger.Warn($"Cannot parse '{languageInString}' as AzureFunctionsLanguage");
        return;
      }

      // Only C# and F# get a function file; any other language throws here.
      var filename = lang switch
      {
        AzureFunctionsLanguage.CSharp => "Function1.cs",
        AzureFunctionsLanguage.FSharp => "Function1.fs",
        _ => throw new ArgumentOutOfRangeException()
      };

      var fileTemplateService = solution.GetComponent<AzureFunctionsFileTemplateService>();
      
      // Each created project gets its own file with the same name.
      foreach (var project in projects)
        fileTemplateService.CreateFromTemplateAsync(filename, project, trigger, lang, WorkerModel);
    }
  }
}
