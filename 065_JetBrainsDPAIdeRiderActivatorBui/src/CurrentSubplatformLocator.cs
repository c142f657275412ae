/*
 * Finds, within the given assembly set, the subplatform containing this locator class, and returns
 * either that subplatform or only its name.
 */
using JetBrains.Application.BuildScript.Solution;

namespace JetBrains.DPA.Ide.RiderActivator.BuildScript {
  internal class CurrentSubplatformLocator {

    public static Subplatform GetSubplatform(AllAssembliesOnEverything allass) {
      return allass.FindSubplatformByClass<CurrentSubplatformLocator>();
    }

    public static SubplatformName GetSubplatformName(AllAssembliesOnEverything allass) {
      // Delegates to the lookup above, so both methods resolve the same subplatform.
      return GetSubplatform(allass).Name;
    }
  }
}
