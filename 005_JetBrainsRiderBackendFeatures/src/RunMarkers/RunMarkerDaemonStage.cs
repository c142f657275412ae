/*
 * Adds a daemon stage for visible documents only. It asks every run marker provider registered for
 * a file's primary language to add markers to one shared highlighting consumer, then commits them
 * as the stage result. Providers run in descending Priority order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon.CSharp.Stages;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

/// <summary>
/// Provider priority values, where higher runs first, so DEFAULT providers add their markers before
/// ADDITIONAL ones.
/// </summary>
public static class RunMarkerProviderPriority
{
    public static readonly double DEFAULT = 100;
    public static readonly double ADDITIONAL = 50;
}

[DaemonStage(StagesBefore = [typeof(SmartResolverStage)])]
internal class RunMarkerDaemonStage : IDaemonStage
{
    public IEnumerable<IDaemonStageProcess> CreateProcess(
        IDaemonProcess process,
        IContextBoundSettingsStore settings,
        DaemonProcessKind processKind)
    {
        if (processKind != DaemonProcessKind.VISIBLE_DOCUMENT)
            return EmptyArray<IDaemonStageProcess>.Instance;

        return new IDaemonStageProcess[] { new RunMarkerDaemonStageProcess(process, settings) };
    }
}

public class RunMarkerDaemonStageProcess(IDaemonProcess daemonProcess, IContextBoundSettingsStore settings)
  : IDaemonStageProcess
{
    public IDaemonProcess DaemonProcess { get; } = daemonProcess;
    public IContextBoundSettingsStore Settings { get; } = settings;

    public void Execute(Action<DaemonStageResult> committer)
    {
        var sourceFile = DaemonProcess.SourceFile;
        var languageManager = sourceFile.GetPsiServices().LanguageManager;
        var file = sourceFile.GetPrimaryPsiFile();
        // Files without a primary PSI tree and non-user files commit null, so this stage yields no
        // markers for them.
        if (file == null || sourceFile.Properties.IsNonUserFile)
        {
            committer(null);
            return;
        }

        var providers = languageManager.GetServices<IRunMarkerProvider>(sourceFile.PrimaryPsiLanguage)
          .OrderByDescending(x => x.Priority);
        // One consumer gathers every provider's highlightings, and they are committed together
        // only after all providers have run.
        var consumer = new DefaultHighlightingConsumer(sourceFile);
        foreach (var provider in providers)
        {
            provider.CollectRunMarkers(file, Settings, consumer);
        }

        committer(new DaemonStageResult(consumer.Highlightings));
    }
}
