/*
 * Hot reload support for XAML projects. It checks applicability for each session provider and
 * validates configuration, with an optional message. It also lists entry points and supplies a
 * timeout diagnostic text.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.HotReload;

public interface IXamlHotReloadProvider
{
  bool IsApplicable([NotNull] IProject project, RdHotReloadSessionProvider provider);
  bool CheckConfiguration([NotNull] IProject project, [CanBeNull] out string message);
  [NotNull] List<RdEntryPointInfo> GetEntryPoint([NotNull] IProject project);
  [NotNull] string GetTimeoutDiagnostic([NotNull] IProject project);
}
