// Stand-in for the vendor platform's DefaultTargetFrameworkListProvider: the target framework items of
// a project's General tab; a product's provider adds its own for the projects it applies to (this
// stand-in shows none of its own).
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers
{
  [ShellFeaturePart]
  public class DefaultTargetFrameworkListProvider
  {
    public DefaultTargetFrameworkListProvider(RiderTargetFrameworkProvider targetFrameworkProvider)
    {
      TargetFrameworkProvider = targetFrameworkProvider;
    }

    protected RiderTargetFrameworkProvider TargetFrameworkProvider { get; }

    public virtual bool IsApplicable(IProject project) => false;

    public virtual void Add(Lifetime lifetime, RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
    }
  }
}
