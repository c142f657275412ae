/*
 * Converts values between the NuGet and project-model types used by the backend and the Rd
 * protocol model types exchanged with the PowerShell host and the frontend. Log levels go out as
 * RdMessageLevel. Nullable dependency-behavior and file-conflict choices come in as NuGet enums.
 * Selectable items, projects, assembly bindings and tool instances are copied field by field into
 * the matching Rd type. Each enum switch throws ArgumentOutOfRangeException for any value it does
 * not list.
 */
using System;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.PowerShell;
using RdMessageLevel = JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdMessageLevel;
// MelbeTra disable InconsistentNaming

namespace JetBrains.Rider.PMC.Plugin.Protocol
{
  public static class ModelExtensions
  {
    /// <summary>
    /// Collapses six log levels into four Rd levels: Information and Minimal both become Info, and
    /// Verbose is folded into Debug.
    /// </summary>
    public static RdMessageLevel ToRd(this JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel level)
    {
      return level switch
      {
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Debug => RdMessageLevel.Debug,
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Error => RdMessageLevel.Error,
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Information => RdMessageLevel.Info,
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Minimal => RdMessageLevel.Info,
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Warning => RdMessageLevel.Warning,
        // Stuff internal or not relevant
        JetBrains.ProjectModel.NuGet.Logging.NuGetLogLevel.Verbose => RdMessageLevel.Debug,
        _ => throw new ArgumentOutOfRangeException(nameof(level), level, null)
      };
    }

    /// <summary>
    /// Same mapping as the project-model overload, applied to NuGet's own LogLevel, so messages
    /// from either logger reach the protocol with the same severities.
    /// </summary>
    public static RdMessageLevel ToRd(this global::NuGet.Common.LogLevel level)
    {
      return level switch
      {
        global::NuGet.Common.LogLevel.Debug => RdMessageLevel.Debug,
        global::NuGet.Common.LogLevel.Error => RdMessageLevel.Error,
        global::NuGet.Common.LogLevel.Minimal => RdMessageLevel.Info,
        global::NuGet.Common.LogLevel.Information => RdMessageLevel.Info,
        global::NuGet.Common.LogLevel.Warning => RdMessageLevel.Warning,
        // Stuff internal or not relevant
        global::NuGet.Common.LogLevel.Verbose => RdMessageLevel.Debug,
        _ => throw new ArgumentOutOfRangeException(nameof(level), level, null)
      };
    }

    /// <summary>
    /// A null behavior stays null rather than falling back to a default, so the caller decides what
    /// an unset value means; Highest maps to Highest, and so on, name for name.
    /// </summary>
    public static global::NuGet.Resolver.DependencyBehavior? FromRd(this RdDependencyBehavior? behavior)
    {
      return behavior switch
      {
        null => null,
        RdDependencyBehavior.Highest => global::NuGet.Resolver.DependencyBehavior.Highest,
        RdDependencyBehavior.HighestMinor => global::NuGet.Resolver.DependencyBehavior.HighestMinor,
        RdDependencyBehavior.HighestPatch => global::NuGet.Resolver.DependencyBehavior.HighestPatch,
        RdDependencyBehavior.Ignore => global::NuGet.Resolver.DependencyBehavior.Ignore,
        RdDependencyBehavior.Lowest => global::NuGet.Resolver.DependencyBehavior.Lowest,
        _ => throw new ArgumentOutOfRangeException(nameof(behavior), behavior, null)
      };
    }

    /// <summary>
    /// Null passes through as null; each of the five Rd actions maps to the NuGet action with the
    /// same name.
    /// </summary>
    public static global::NuGet.ProjectManagement.FileConflictAction? FromRd(this RdFileConflictAction? action)
    {
      return action switch
      {
        null => null,
        RdFileConflictAction.Ignore => global::NuGet.ProjectManagement.FileConflictAction.Ignore,
        RdFileConflictAction.IgnoreAll => global::NuGet.ProjectManagement.FileConflictAction.IgnoreAll,
        RdFileConflictAction.Overwrite => global::NuGet.ProjectManagement.FileConflictAction.Overwrite,
        RdFileConflictAction.OverwriteAll => global::NuGet.ProjectManagement.FileConflictAction.OverwriteAll,
        RdFileConflictAction.PromptUser => global::NuGet.ProjectManagement.FileConflictAction.PromptUser,
        _ => throw new ArgumentOutOfRangeException(nameof(action), action, null)
      };
    }

    /// <summary>
    /// The binding is carried only as the text its ToString produces, so the receiving side sees a
    /// string, not structured fields.
    /// </summary>
    public static RdAssemblyBinding ToRd(this JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.Runtime.AssemblyBinding binding)
    {
      return new RdAssemblyBinding(binding.ToString());
    }

    /// <summary>
    /// The project is sent as the id that the view host assigns to it, not as its data; the
    /// receiver must resolve it through the same id space.
    /// </summary>
    public static RdProject ToRd(this JetBrains.ProjectModel.IProject project, JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost viewHost)
    {
      return new RdProject(viewHost.GetIdByItem(project));
    }

    /// <summary>
    /// Two Rd models each define their own RdSelectableItem, so there is one FromRd overload per
    /// model; both copy Id and Name into the shared SelectableItem.
    /// </summary>
    public static SelectableItem FromRd(this Model.PowerShell.RdSelectableItem item)
    {
      return new SelectableItem(item.Id, item.Name);
    }

    public static SelectableItem FromRd(this Model.Frontend.RdSelectableItem item)
    {
      return new SelectableItem(item.Id, item.Name);
    }

    /// <summary>
    /// Named ToPowerShellRd and ToFrontendRd rather than overloaded ToRd, because C# cannot
    /// overload methods that differ only in return type.
    /// </summary>
    public static Model.PowerShell.RdSelectableItem ToPowerShellRd(this SelectableItem item)
    {
      return new Model.PowerShell.RdSelectableItem(item.Id, item.Name);
    }

    public static Model.Frontend.RdSelectableItem ToFrontendRd(this SelectableItem item)
    {
      return new Model.Frontend.RdSelectableItem(item.Id, item.Name);
    }

    /// <summary>
    /// Only IsGlobal and ExecutablePath cross to the frontend; nothing else on the instance is
    /// sent.
    /// </summary>
    public static Model.Frontend.PSToolInstance ToRd(this PowerShellToolInstance instance)
    {
      return new Model.Frontend.PSToolInstance(instance.IsGlobal, instance.ExecutablePath);
    }
  }
}
