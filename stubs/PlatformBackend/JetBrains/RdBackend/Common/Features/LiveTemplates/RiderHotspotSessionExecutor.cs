// Stand-in for the vendor platform's RiderHotspotSessionExecutor: runs the hotspot sessions of live templates in the IDE's editors (a host: none is run here).
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.LiveTemplates
{
  [SolutionComponent]
  public class RiderHotspotSessionExecutor
  {
    /// <summary>Fires with each session that an editor runs.</summary>
    public JetBrains.Collections.Viewable.Signal<JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots.HotspotSession> HotspotSessionExecuted { get; } = new();

    /// <summary>The session that an editor shows, null where none is.</summary>
    public JetBrains.DataFlow.IProperty<JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots.HotspotSessionUi> CurrentHotspotSessionUi { get; } =
      new JetBrains.DataFlow.Property<JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots.HotspotSessionUi>("CurrentHotspotSessionUi");

    /// <summary>The name by which templates' variables name the macro.</summary>
    public static string GetMacroDefName(JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros.IMacroDefinition definition) => definition.GetType().Name;
  }
}
