/*
 * Declares the worker's command-line options through mapper attributes: two required integers for
 * the frontend port and the parent process id, and a required list of SSDT folders. The app name
 * comes from SqlProjWorkerConstants.
 */
using System.Collections.Generic;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace Rider.SqlProj.Shared;

[AppName(SqlProjWorkerConstants.ExeNameNoExtension)]
public class SqlProjWorkerOptions
{
  [IntOption("frontend-port", IsRequired = true, HelpText = "Frontend port")]
  public int FrontendPort { get; set; }

  [IntOption("parent-pid", IsRequired = true, HelpText = "Parent process id")]
  public int ParentPid { get; set; }

  /// <summary>
  /// Nullable because the property starts unset. A value with two folders joined by ';' is meant to
  /// become two paths.
  /// </summary>
  [PathOption("ssdt-paths", Separator = ';', IsRequired = true, HelpText = "Paths to folders where SSDT assemblies reside")]
  public IReadOnlyList<FileSystemPath>? SsdtPaths { get; set; }
}
