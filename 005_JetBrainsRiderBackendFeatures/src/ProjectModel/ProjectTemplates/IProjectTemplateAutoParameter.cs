/*
 * Named parameter whose value is computed from a target directory and the other parameters; the
 * value may be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;

public interface IProjectTemplateAutoParameter
{
  [NotNull]
  string Name { get; }

  [CanBeNull]
  string GetValue(FileSystemPath directory, Dictionary<string, string> parameters);
}
