/*
 * Empty class; UsedImplicitly keeps code analysis from reporting it as unused.
 */
using JetBrains.Annotations;

namespace JetBrains.DPA.Ide.Core.DpaPresentationScope
{
    [UsedImplicitly]
    public class UIEventsStatistics
    {
    }
}
