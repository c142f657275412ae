/*
 * Supplies template groups together with an integer priority.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;

public interface IDotNetTemplateGroupProvider
{
  int Priority { get; }

  IReadOnlyCollection<DotNetTemplateGroup> Get();
}
