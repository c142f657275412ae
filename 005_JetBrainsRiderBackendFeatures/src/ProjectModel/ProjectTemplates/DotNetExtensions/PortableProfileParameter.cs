/*
 * Offers a choice of portable library profiles when a template's Profile parameter carries the
 * special default mark, and otherwise hands off to the next parameter unchanged. It reads the
 * framework chosen by an earlier parameter from the shared context, so it must run after that
 * choice is stored. Each profile becomes an option holding the rest of the parameter chain.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Util;
using JetBrains.Application.I18n;
using JetBrains.Application.platforms;
using Microsoft.TemplateEngine.Abstractions;
using NuGet.Frameworks;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions
{
  public class PortableProfileParameter : DotNetTemplateParameter
  {
    private readonly RiderTargetFrameworkProvider myTargetFrameworkProvider;

    public PortableProfileParameter([NotNull] RiderTargetFrameworkProvider targetFrameworkProvider) : base("Profile", Resources.Strings.Profile_Text)
    {
      myTargetFrameworkProvider = targetFrameworkProvider;
    }

    public override Model.RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
    {
      var parameter = expander.TemplateInfo.GetParameter(Name);
      // Only the exact default mark turns this parameter on. Any other default, or a template
      // without the parameter, moves straight to the next index with the context untouched.
      if (parameter == null || parameter.DefaultValue != ("<PCLTargetFrameworkProfile>")) return factory.CreateNextParameters(new []{expander}, index + 1, context);
      var frameworkParameter = context.GetValueSafe("Framework");
      var profiles = GetPortableProfiles(frameworkParameter);
      // With no profiles, the rest of the chain is still built, so the template stays usable while
      // the invalid parameter shows the message.
      if (profiles.IsEmpty())
      {
        var next = factory.CreateNextParameters(new []{expander}, index + 1, context);
        return new Model.RdProjectTemplateInvalidParameter(Name, PresentableName, Resources.Strings.NoPortableProfilesWereFoundOnThisMachine_Text, null, null, null, null, next);
      }

      var options = new List<Model.RdProjectTemplateGroupOption>();
      foreach (var portable in profiles)
      {
        var content = factory.CreateNextParameters(new[] {expander}, index + 1, context);
        options.Add(new Model.RdProjectTemplateGroupOption(portable, portable.TODO(), null, content));
      }
      // The last profile in the provider's order is preselected. Every option reuses the same
      // context because the profile is not written back into it.
      return new Model.RdProjectTemplateGroupParameter(Name, PresentableName, profiles.Last(), Tooltip, options);
    }
    
    /// <summary>
    /// With no framework chosen, all portable profiles are listed. Otherwise the list is narrowed
    /// to that framework.
    /// </summary>
    private IReadOnlyCollection<string> GetPortableProfiles(string frameworkParameter) =>
      frameworkParameter == null
        ? myTargetFrameworkProvider.GetProfiles(true, FrameworkIdentifier.Portable)
        : myTargetFrameworkProvider.GetProfiles(true, FrameworkIdentifier.Portable,
          frameworkParameter);
  }
}
