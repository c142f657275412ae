/*
 * Provides a reusable warning banner made of a notification and a link button in one horizontal
 * grid, driven by an enum state property. Derived classes supply the message, the link text and
 * the backend action for each state. The enum's default value means valid and hides the banner.
 * Setting StateProperty refreshes the texts and visibility. Clicking the link runs the action for
 * the state at click time, then reports success or failure through the virtual hooks.
 */
using System;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.PMC.Plugin.Options.Controls;

public abstract class ActionableValidationBanner<TState> where TState : Enum {
  /// <summary>
  /// default! of an enum is its zero value, so the first declared member acts as the valid state.
  /// </summary>
  private static readonly TState ValidState = default!; // Represents a valid state
  private readonly ILogger _logger = Logger.GetLogger<ActionableValidationBanner<TState>>();

  private readonly Property<string> _validationMessageProperty;
  private readonly Property<string> _linkMessageProperty;
  private readonly BeControl _validationBox;
  private readonly BeNotification _notification;
  private readonly BeControl _linkButton;
  protected readonly IProperty<TState> StateProperty;
  protected readonly Lifetime Lifetime;
  public BeControl Control => _validationBox;

  protected ActionableValidationBanner(string id, Lifetime lifetime) {
    Lifetime = lifetime;
    // Starts in the valid state, so the banner stays hidden until a subclass sets another state.
    StateProperty = new Property<TState>("State." + id, default!);
    _validationMessageProperty = new Property<string>("ValidationMessage." + id, string.Empty);
    _linkMessageProperty = new Property<string>("LinkMessage." + id, string.Empty);

    // Create reusable UI controls
    _notification = BeControls.GetNotification(lifetime, _validationMessageProperty,
     BeNotificationType.Warning);
    _linkButton = _linkMessageProperty.GetLinkButton(lifetime, () => {
      // The state is read at click time and captured, so the success hook receives the state that
      // started the action even if StateProperty changes meanwhile.
      var stateValue = StateProperty.Value;
      if (stateValue.Equals(ValidState)) {
        _logger.Warn($"Validation state is invalid for '{id}'");
        return;
      }
      // Only the first task result is handled. A false value goes to OnActionFailed.
      PerformAction(stateValue).Result.AdviseOnce(lifetime, result => {
        if (result.Result) {
          OnActionSucceeded(stateValue);
        } else {
          OnActionFailed();
        }
      });
    });

    _validationBox = new BeControl[] { _notification, _linkButton }.GetGrid(GridOrientation.Horizontal);

    // React to state changes
    StateProperty.Change.Advise_HasNew(lifetime, args => HandleValidationState(args.New));
    // Visibility is applied to the grid and to both children together, so the three always agree.
    UpdateVisibility(ControlVisibility.Hidden);
  }

  public void UpdateVisibility(ControlVisibility visibility) {
    _validationBox.Visible.SetValue(visibility);
    _notification.Visible.SetValue(visibility);
    _linkButton.Visible.SetValue(visibility);
  }


  #region abstract and virtual methods
  protected abstract string GetValidationMessage(TState state);
  protected abstract string GetLinkMessage(TState state);
  protected virtual void OnActionSucceeded(TState state) {
    _logger.Info($"Action succeeded for '{StateProperty.Value}'");
  }
  protected virtual void OnActionFailed() {
    _logger.Info($"Action failed for '{StateProperty.Value}'");
  }
  protected abstract IRdTask<bool> PerformAction(TState state);
  #endregion

  #region Private Methods

  private void HandleValidationState(TState state) {
    // The texts are left unchanged when the state becomes valid. They are overwritten before the
    // banner is shown again.
    if (state.Equals(ValidState)) {
      UpdateVisibility(ControlVisibility.Hidden);
      return;
    }
    _validationMessageProperty.SetValue(GetValidationMessage(state));
    _linkMessageProperty.SetValue(GetLinkMessage(state));
    UpdateVisibility(ControlVisibility.Visible);
  }
  #endregion
}
