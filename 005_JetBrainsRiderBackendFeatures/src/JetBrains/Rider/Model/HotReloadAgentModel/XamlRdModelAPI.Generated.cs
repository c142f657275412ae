/*
 * Declares notification codes for XAML hot reload outcomes, covering agent startup and
 * initialization, apply, page reload, validation and disabled states.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Model.HotReloadAgentModel {
	#region RdXamlHotReloadNotificationCode
	
	public enum RdXamlHotReloadNotificationCode {
		/// <summary>
		/// Members take implicit values from zero, so reordering them changes the numeric codes.
		/// </summary>
		AgentStartFailed, ApplyFailed, ApplySucceeded, Disabled, PageReloadFailed, ValidationFailed, AgentInitializationTimeout
	}
	#endregion
}
