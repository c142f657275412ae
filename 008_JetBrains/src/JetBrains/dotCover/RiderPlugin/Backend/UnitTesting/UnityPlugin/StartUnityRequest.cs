/*
 * Describes one request to launch the Unity editor with coverage: the lifetime that bounds the
 * work, whether an already running editor is replaced, an optional gate checked before launching,
 * and extra editor arguments.
 */
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin {
  public record StartUnityRequest(Lifetime Lifetime, bool ExitFromOldProcess, Func<bool>? Condition, IReadOnlyList<string>? UnityExtraArgument) {
    /// <summary>
    /// An eternal lifetime here makes the starter use only its own component lifetime.
    /// </summary>
    public static StartUnityRequest Start(IReadOnlyList<string>? unityExtraArgument = null) 
      => new(Lifetime.Eternal, false, null, unityExtraArgument);

    public static StartUnityRequest StartWithCondition(Lifetime lifetime, Func<bool> condition, IReadOnlyList<string>? unityExtraArgument = null) 
      => new(lifetime, false, condition, unityExtraArgument);

    public static StartUnityRequest Restart(Lifetime lifetime, IReadOnlyList<string>? unityExtraArgument = null) 
      => new(lifetime, true, null, unityExtraArgument);

    public static StartUnityRequest RestartWithCondition(Lifetime lifetime, Func<bool> condition, IReadOnlyList<string>? unityExtraArgument = null) 
      => new(lifetime, true, condition, unityExtraArgument);
  }
}
