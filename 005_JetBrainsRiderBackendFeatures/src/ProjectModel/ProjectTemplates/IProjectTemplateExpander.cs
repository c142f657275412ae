/*
 * Wraps one project template and expands it by name into a directory with the given parameters. It
 * reports progress and returns a result annotated non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;

public interface IProjectTemplateExpander
{
  [NotNull]
  RdProjectTemplate Template { get; }

  [NotNull]
  ExpandResult Run(
    string name,
    FileSystemPath directory,
    Dictionary<string, string> parameters,
    IProgressIndicator indicator
  );
}
