/*
 * Lists template source paths, annotated non-null with non-null items, depending on whether a
 * solution is being created.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;

public interface IDotNetTemplateSource
{
  [NotNull]
  [ItemNotNull]
  IReadOnlyCollection<FileSystemPath> GetSources(bool creatingSolution);
}
