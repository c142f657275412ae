/*
 * Drives a settings banner for a .NET tool from a validation result. Each non-null result is
 * mapped to a state, and the base banner turns that state into a warning with an action link.
 * Clicking the link starts the matching backend call on the frontend-backend model. On success the
 * tool cache is refreshed and the banner is hidden; on failure the banner switches to an
 * OperationFailed state whose link opens the logs. The global flag from the last result is kept so
 * that install and update target the same scope.
 */
using System;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.PowerShell;
using JetBrains.Rider.PMC.Plugin.Resources;

namespace JetBrains.Rider.PMC.Plugin.Options.Controls;

public class ActionableToolValidationBanner : ActionableValidationBanner<ActionableToolValidationBanner.ToolValidationState> {
  /// <summary>
  /// Valid must stay the first member, because the base class treats the enum's default value as
  /// the state that hides the banner.
  /// </summary>
  public enum ToolValidationState {
    Valid,
    InstallRequired,
    UpdateRequired,
    RestoreRequired,
    OperationFailed
  }

  private readonly IProperty<ToolValidationResult?> _validationResultProperty;
  private readonly RdFrontendBackendModel _model;
  private readonly PowerShellToolManager _toolManager;

  public ActionableToolValidationBanner(string id, IProperty<ToolValidationResult?> validationResultProperty, Lifetime lifetime,
    RdFrontendBackendModel model, PowerShellToolManager toolManager)
    : base(id, lifetime) {
    _validationResultProperty = validationResultProperty;
    _model = model;
    _toolManager = toolManager;

    // Only non-null new results reach UpdateValidationState, so the banner state follows every
    // later validation result for the whole lifetime.
    _validationResultProperty.Change.Advise_NewNotNull(lifetime,
      args => UpdateValidationState(args.New));
  }

  /// <summary>
  /// Set from the last validation result. Install and update pass it to the backend, while restore
  /// and open-logs ignore it.
  /// </summary>
  private bool _isCurrentToolGlobal;

  protected override string GetValidationMessage(ToolValidationState state) {
    return state switch {
      ToolValidationState.InstallRequired => Strings.Settings_ToolValidation_NotInstalled_Text,
      ToolValidationState.UpdateRequired  => Strings.Settings_ToolValidation_Outdated_Text,
      ToolValidationState.RestoreRequired => Strings.Settings_ToolValidation_NotRestored_Text,
      ToolValidationState.OperationFailed => Strings.Settings_ToolValidation_Failed_Text,
      _                                   => ""
    };
  }

  protected override string GetLinkMessage(ToolValidationState state) {
    return state switch {
      ToolValidationState.InstallRequired => Strings.Settings_Install_Action_Text,
      ToolValidationState.UpdateRequired  => Strings.Settings_Update_Action_Text,
      ToolValidationState.RestoreRequired => Strings.Settings_Restore_Action_Text,
      ToolValidationState.OperationFailed => Strings.Settings_OpenLogs_Action_Text,
      _                                   => string.Empty
    };
  }

  /// <summary>
  /// Valid has no action and throws here. The base class returns before calling this for the
  /// default state, so the throw is reached only for a value outside the declared members.
  /// </summary>
  protected override IRdTask<bool> PerformAction(ToolValidationState state) {
    return state switch {
      ToolValidationState.InstallRequired => _model.InstallTool.Start(Lifetime, _isCurrentToolGlobal),
      ToolValidationState.UpdateRequired  => _model.UpdateTool.Start(Lifetime, _isCurrentToolGlobal),
      ToolValidationState.RestoreRequired => _model.RestoreTool.Start(Lifetime, Unit.Instance),
      ToolValidationState.OperationFailed => _model.OpenLogs.Start(Lifetime, Unit.Instance),
      _ => throw new InvalidOperationException($"Action not supported for state: {state}")
    };
  }

  protected override void OnActionSucceeded(ToolValidationState state) {
    if (state == ToolValidationState.OperationFailed) {
      // Once the logs have opened, the banner goes back to the state implied by the current
      // result, for example UpdateRequired again if the tool is still outdated.
      UpdateValidationState(_validationResultProperty.Value);
      UpdateVisibility(ControlVisibility.Visible);
    }
    else {
      _toolManager.RefreshToolsCache();
      UpdateVisibility(ControlVisibility.Hidden);
    }
  }

  /// <summary>
  /// Setting this state makes the base banner show the failure text together with an open-logs
  /// link.
  /// </summary>
  protected override void OnActionFailed() {
    StateProperty.SetValue(ToolValidationState.OperationFailed);
  }


  private void UpdateValidationState(ToolValidationResult? result) {
    if (result is null) return;

    _isCurrentToolGlobal = result.IsGlobal;

    if (result.IsValid) {
      StateProperty.SetValue(ToolValidationState.Valid);
      return;
    }

    // A result that is not valid but names no known operation throws here, inside the property
    // change handler.
    var state = result.NecessaryOperation switch {
      DotNetToolOperation.Install => ToolValidationState.InstallRequired,
      DotNetToolOperation.Update  => ToolValidationState.UpdateRequired,
      DotNetToolOperation.Restore => ToolValidationState.RestoreRequired,
      _ => throw new InvalidOperationException($"Invalid operation: {result.NecessaryOperation}")
    };

    StateProperty.SetValue(state);
  }
}
