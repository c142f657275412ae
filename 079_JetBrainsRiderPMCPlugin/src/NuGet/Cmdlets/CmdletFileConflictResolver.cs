/*
 * Decides how NuGet handles a file that already exists when a cmdlet installs package content. A
 * caller-supplied default action other than PromptUser answers every conflict without asking;
 * otherwise the user gets a four-choice console prompt. Choosing a "to All" option is remembered
 * in the instance, so later conflicts handled by the same resolver return that answer without
 * prompting.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

public class CmdletFileConflictResolver : NuGetFileConflictResolver
{
  /// <summary>
  /// Flags set by the "to All" choices; they are checked before the default action, so once set
  /// they take precedence over it.
  /// </summary>
  private bool                        _ignoreAll;
  private bool                        _overwriteAll;
  private ICmdletOperations           _session;
  private FileConflictAction?         _defaultAction;
  private JetBrains.Lifetimes.Lifetime _lifetime;

  public CmdletFileConflictResolver(ICmdletOperations session, FileConflictAction? defaultAction, JetBrains.Lifetimes.Lifetime lifetime)
  {
    _session = session;
    _defaultAction = defaultAction;
    _lifetime = lifetime;
  }

  public override FileConflictAction ShowFileConflictResolution(string message)
  {
    if (_overwriteAll)
    {
      return FileConflictAction.OverwriteAll;
    }

    if (_ignoreAll)
    {
      return FileConflictAction.IgnoreAll;
    }

    if (_defaultAction is not null and not FileConflictAction.PromptUser)
    {
      return _defaultAction.Value;
    }

    // Blocks the calling thread until the prompt returns an answer; the returned index follows the
    // order of the choices listed here.
    var conflictResult = _session.CreatePromptAsync(_lifetime, "File Conflict", message, [
      new PowerShellPromptChoice("&Yes", "Overwrite this file"),
      new PowerShellPromptChoice("Yes to &All", "Overwrite this file and all subsequent files"),
      new PowerShellPromptChoice("&No", "Skip this file"),
      new PowerShellPromptChoice("No to Al&l", "Skip this file and all subsequent files"),
    ], 2).GetAwaiter().GetResult();

    switch (conflictResult)
    {
      case 0: return FileConflictAction.Overwrite;
      case 1:
        _overwriteAll = true;
        return FileConflictAction.OverwriteAll;
      case 2: return FileConflictAction.Ignore;
      case 3:
        _ignoreAll = true;
        return FileConflictAction.IgnoreAll;
      // Any other result skips only this file and sets no flag.
      default: return FileConflictAction.Ignore;
    }
  }

  public static CmdletFileConflictResolver Create(ICmdletOperations operations, FileConflictAction? defaultAction, JetBrains.Lifetimes.Lifetime lifetime)
  {
    return new CmdletFileConflictResolver(operations, defaultAction, lifetime);
  }
}
