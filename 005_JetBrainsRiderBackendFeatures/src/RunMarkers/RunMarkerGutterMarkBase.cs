/*
 * Base for gutter icons that open a menu of run actions for a run marker. GetBulbMenuItems checks
 * in turn that the highlighter carries a run marker, that the marker is of the type this subclass
 * handles, and that a solution is available. If any check fails, it logs an error and returns an
 * empty menu. Otherwise the abstract overload builds the items. GetIcon maps executor ids to run
 * or debug icons.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.ThemedIcons;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

public abstract class RunMarkerGutterMarkBase<TRunMarkerHighlighting> : IconGutterMarkType
    where TRunMarkerHighlighting : ICustomAttributeIdHighlighting
{
    protected const string DotNetStaticMethodTypeId = "DotNetStaticMethod";
    protected const string DotNetFileBasedProgramTypeId = "RunDotNetFile";

    /// <summary>
    /// Static in a generic class, so each closed TRunMarkerHighlighting type gets its own logger
    /// field.
    /// </summary>
    protected static readonly ILogger OurLogger = Logger.GetLogger<RunMarkerGutterMarkBase<TRunMarkerHighlighting>>();
    
    protected RunMarkerGutterMarkBase([NotNull] IconId iconId) : base(iconId)
    {
    }

    public override IAnchor Priority => BulbMenuAnchors.PermanentItem;

    public override IEnumerable<BulbMenuItem> GetBulbMenuItems(IHighlighter highlighter)
    {
        var highlightingRaw = highlighter.GetHighlighting<IRunMarkerHighlighting>();
        if (highlightingRaw == null)
        {
            OurLogger.Error($"Run marker is null. AttributeId: {highlighter.AttributeId}");
            return Array.Empty<BulbMenuItem>();
        }

        TRunMarkerHighlighting highlighting;
        // A marker can implement IRunMarkerHighlighting without being a TRunMarkerHighlighting;
        // this mismatch is logged instead of thrown.
        if (highlightingRaw is TRunMarkerHighlighting runMarkerHighlighting)
            highlighting = runMarkerHighlighting;
        else
        {
            OurLogger.Error($"RunMarkerGutterMark can't handle highlighting of type {highlightingRaw.GetType()}");
            return Array.Empty<BulbMenuItem>();
        }

        // The solution is taken from the shell-wide SolutionsManager rather than the highlighter,
        // and a null solution stops the menu.
        var solution = Shell.Instance.GetComponent<SolutionsManager>().Solution;
        if (solution == null)
        {
            OurLogger.Error($"Solution is null. AttributeId: {highlighter.AttributeId}");
            return Array.Empty<BulbMenuItem>();
        }

        return GetBulbMenuItems(solution, highlighting, highlighter);
    }

    protected static IconId GetIcon(RunConfigurationExecutorDescriptor configurationExecutor, IconId defaultIconId)
    {
        // Only the ids Run and Debug have dedicated icons. For example, Run gives RunThis, while
        // any other id logs a warning and returns defaultIconId.
        switch (configurationExecutor.Id)
        {
            case "Run":
                return RunMarkersThemedIcons.RunThis.Id;
            case "Debug":
                return RunMarkersThemedIcons.DebugThis.Id;
        }

        OurLogger.Warn($"Can't find icon for executorId: {configurationExecutor.Id}");
        return defaultIconId;
    }

    /// <summary>
    /// Falls back to this gutter mark's own icon.
    /// </summary>
    protected IconId GetIcon(RunConfigurationExecutorDescriptor configurationExecutor) =>
        GetIcon(configurationExecutor, IconId);

    /// <summary>
    /// Reached only after the checks above, so solution and runMarker are both non-null here.
    /// </summary>
    protected abstract IEnumerable<BulbMenuItem> GetBulbMenuItems(
        ISolution solution, TRunMarkerHighlighting runMarker, IHighlighter highlighter);
}
