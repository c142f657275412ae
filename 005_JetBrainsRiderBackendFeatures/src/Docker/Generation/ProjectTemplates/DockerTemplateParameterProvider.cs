/*
 * Supplies a DockerSupport group parameter for .NET project templates; the provider returns a
 * single DockerTemplateParameter. For each template that passes SupportDockerIntegration, it
 * offers one option per DockerTargetPlatform, with Disabled as the default. Each option nests the
 * content of the following parameters, built by the factory at index + 1, so the chosen platform
 * does not change what comes after it. Unsupported templates skip straight to the next parameter.
 * The constants class holds the parameter names that the post-process classes look up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Abstractions;

#pragma warning disable CS0618

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectTemplates
{
  public class DockerTemplateConstants
  {
    public const string DockerSupportParameterName = "DockerSupport";
    public const string DockerComposeParameterName = "DockerCompose";

    [Obsolete("Remove after new solution dialog released")]
    public static string DisabledParameter => Strings.DockerSupport_Disabled_Text;
  }

  [Obsolete("Remove after new solution dialog released")]
  [ShellComponent]
  public class DockerTemplateParameterProvider : IDotNetTemplateParameterProvider
  {
    public int Priority => 1000;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
      => new DotNetTemplateParameter[]
      {
        new DockerTemplateParameter()
      };

    public class DockerTemplateParameter : DotNetTemplateParameter
    {
      public DockerTemplateParameter()
        : base(DockerTemplateConstants.DockerSupportParameterName, Strings.DockerSupport_Text) { }

      public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
      {
        if (!SupportDockerIntegration(expander.TemplateInfo))
        {
          return factory.CreateNextParameters(new []{expander}, index + 1, context);
        }

        var groupOptionList = new List<RdProjectTemplateGroupOption>();
        foreach (var dockerTargetPlatform in DockerTargetPlatform.Get())
        {
          // The same next-parameter content is rebuilt for every option rather than shared.
          var content = factory.CreateNextParameters(new DotNetProjectTemplateExpander[]
          {
            expander
          }, index + 1, context);
          groupOptionList.Add(new RdProjectTemplateGroupOption(dockerTargetPlatform.Name, dockerTargetPlatform.Presentation, content: content));
        }

        return new RdProjectTemplateGroupParameter(Name, PresentableName, DockerTargetPlatform.Disabled.Name, Tooltip, groupOptionList);
      }

      /// <summary>
      /// Order matters: the console group check comes first, then the Razor library and Blazor
      /// WebAssembly identity checks decide before the broad group-prefix test could accept those
      /// templates.
      /// </summary>
      private bool SupportDockerIntegration([NotNull] ITemplateInfo templateInfo)
      {
        var identifier = templateInfo.GroupIdentity;
        if (identifier != null && identifier.StartsWith("Microsoft.Common.Console"))
          return true;
        if (templateInfo.Identity.StartsWith("Microsoft.Web.Razor.Library"))
          return false;
        // Reads the last three characters of the identity as a version, so an identity ending in
        // 5.0 passes and one ending in 3.1 or in non-numeric text does not.
        if (templateInfo.Identity.StartsWith("Microsoft.Web.Blazor.Wasm"))
          return double.TryParse(templateInfo.Identity.Substring(templateInfo.Identity.Length - 3), NumberStyles.Any, CultureInfo.InvariantCulture, out var version) && version >= 5;

        if (identifier == null)
          return false;
        if (identifier.StartsWith("Microsoft.Web") || identifier.StartsWith("Microsoft.DotNet.Web") || identifier.StartsWith("Microsoft.Worker"))
          return true;

        return false;
      }
    }
  }
}
