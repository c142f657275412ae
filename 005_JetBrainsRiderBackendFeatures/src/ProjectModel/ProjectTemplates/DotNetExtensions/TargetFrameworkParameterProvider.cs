/*
 * Registers the two template parameters, framework choice and portable profile, with the template
 * parameter system at priority 10. Both get the same framework provider, and the framework
 * parameter comes first so its choice is in the context when the profile parameter reads it.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions
{
  [ShellComponent]
  public class TargetFrameworkParameterProvider : IDotNetTemplateParameterProvider
  {
    private readonly RiderTargetFrameworkProvider myProvider;

    public TargetFrameworkParameterProvider(RiderTargetFrameworkProvider provider)
    {
      myProvider = provider;
    }

    public int Priority => 10;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
      // Each call returns new parameter instances that share one provider.
      return new DotNetTemplateParameter[]{new TargetFrameworkParameter(myProvider), new PortableProfileParameter(myProvider)};
    }
  }
}
