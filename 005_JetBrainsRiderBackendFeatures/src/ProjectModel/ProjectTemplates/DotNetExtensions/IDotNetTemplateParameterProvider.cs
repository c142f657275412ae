/*
 * Supplies template parameters together with an integer priority, like the group provider.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;

public interface IDotNetTemplateParameterProvider
{
  int Priority { get; }

  IReadOnlyCollection<DotNetTemplateParameter> Get();
}
