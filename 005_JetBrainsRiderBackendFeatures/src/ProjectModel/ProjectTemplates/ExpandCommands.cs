/*
 * Defines a message-only exception and a result holder that bundles project files, files to open,
 * restore and reformat flags, and a parameter list. The holder is filled once through its
 * constructor and read through public readonly fields.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectTemplates.AspNetCore;
using JetBrains.ProjectModel.ProjectTemplates.Controls;
using JetBrains.ProjectModel.ProjectTemplates.Controls.Framework;
using JetBrains.ProjectModel.ProjectTemplates.Controls.List;
using JetBrains.ProjectModel.ProjectTemplates.Dependencies;
using JetBrains.ProjectModel.ProjectTemplates.NuGet;
using JetBrains.ProjectModel.ProjectTemplates.PackageEditor;
using JetBrains.ProjectModel.ProjectTemplates.ProjectStructure;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates
{
  /// <summary>
  /// Adds no members beyond the base Exception; only a message can be supplied.
  /// </summary>
  public class ExpandException : Exception
  {
    public ExpandException(string message) : base(message)
    {
    }
  }

  public class ExpandResult
  {
    public ExpandResult(IReadOnlyCollection<FileSystemPath> projectFiles,
      IReadOnlyCollection<RdFileToOpen> filesToOpen, bool restore, bool reformat, List<string> parameters)
    {
      ProjectFiles = projectFiles;
      FilesToOpen = filesToOpen;
      Restore = restore;
      Reformat = reformat;
      Parameters = parameters;
    }

    public readonly IReadOnlyCollection<FileSystemPath> ProjectFiles;
    public readonly IReadOnlyCollection<RdFileToOpen> FilesToOpen;
    public readonly bool Restore;
    public readonly bool Reformat;
    /// <summary>
    /// The field is readonly, but the list it refers to can still be changed by any holder of the
    /// result.
    /// </summary>
    public readonly List<String> Parameters;
  }
}
