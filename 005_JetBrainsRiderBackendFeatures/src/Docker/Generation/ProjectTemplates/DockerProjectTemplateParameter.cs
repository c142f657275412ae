/*
 * Adds a Docker support choice to .NET new-project templates. The provider hands out one
 * DockerTemplateParameter; for templates that pass SupportDockerIntegration, CreateContent builds
 * a group parameter whose options are a disabled entry followed by each DockerTargetPlatform name,
 * each holding the remaining parameters, while other templates go straight to the next parameter.
 * DockerTemplatePostProcessParameter reads the chosen value under the same DockerSupport key.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectTemplates
{
  public class DockerTemplateConstants
  {
    public const string ParameterName = "DockerSupport";
    /// <summary>
    /// Localized text; the post-process step compares against it to detect the disabled choice.
    /// </summary>
    public static string DisabledParameter => Strings.DockerSupport_Disabled_Text;
  }
  
  [ShellComponent]
  public class DockerTemplateParameterProvider : IDotNetTemplateParameterProvider
  {
    public int Priority => 1000;

    public IReadOnlyCollection<DotNetTemplateParameter> Get() => new[] {new DockerTemplateParameter()};

    public class DockerTemplateParameter() : DotNetTemplateParameter(DockerTemplateConstants.ParameterName, Strings.DockerSupport_Text, null)
    {
      public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
      {
        if (!SupportDockerIntegration(expander.TemplateInfo))
        {
          // Unsupported templates get no Docker option and continue with the parameter at index +
          // 1.
          return factory.CreateNextParameters([expander], index + 1, context);
        }
        
        var enumValues = new List<string>();
        enumValues.Add(DockerTemplateConstants.DisabledParameter);
        // The disabled entry comes first, followed by the platform names in enum declaration
        // order.
        enumValues.AddRange(Enum.GetNames(typeof(DockerTargetPlatform)));
        
        var groupOptions = new List<RdProjectTemplateGroupOption>();
        foreach (var platform in enumValues)
        {
          // Each option gets its own freshly built set of the remaining parameters.
          var groupContent = factory.CreateNextParameters([expander], index + 1, context);
          groupOptions.Add(new RdProjectTemplateGroupOption(platform, platform.TODO(), null, groupContent));
        }
        
        // The default selection is enumValues[0], so Docker support starts out disabled.
        return new RdProjectTemplateGroupParameter(Name, PresentableName, enumValues[0], Tooltip, groupOptions);
      }

      private bool SupportDockerIntegration([NotNull] ITemplateInfo templateInfo)
      {
        var groupIdentity = templateInfo.GroupIdentity;
        // Console templates qualify by group identity alone, before any identity-based exclusion
        // below.
        if (groupIdentity != null && groupIdentity.StartsWith("Microsoft.Common.Console"))
          return true;
        
        // Razor class libraries are excluded even when their group would match the Microsoft.Web
        // prefix below.
        if (templateInfo.Identity.StartsWith("Microsoft.Web.Razor.Library"))
          return false;
        
        if (templateInfo.Identity.StartsWith("Microsoft.Web.Blazor.Wasm"))
        {
          // The last three characters of the identity are read as a version: a tail of 8.0 gives 8
          // ≥ 5 and true, 3.2 gives false, and a non-numeric tail fails parsing and also gives
          // false.
          var dotnetVersion = templateInfo.Identity.Substring(templateInfo.Identity.Length - 3);
          var isDotNetVersionSupported = double.TryParse(dotnetVersion , NumberStyles.Any, CultureInfo.InvariantCulture, out var version) && version >= 5; 
          return isDotNetVersionSupported ;
        }
        
        if (groupIdentity == null)
          return false;

        // Web, DotNet.Web and Worker groups qualify; any other group returns false.
        if (groupIdentity.StartsWith("Microsoft.Web") || groupIdentity.StartsWith("Microsoft.DotNet.Web")  ||  groupIdentity.StartsWith("Microsoft.Worker"))
          return true;

        return false;
      }
    }
  }
}
