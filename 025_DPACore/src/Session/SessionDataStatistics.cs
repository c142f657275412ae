/*
 * Holds one profiling session's statistics as plain public fields: event counters, the session
 * duration, per-section byte sizes and a total snapshot size. Other code fills the fields, and Log
 * turns all 57 of them into one multi-line message at a chosen level. Because it is a struct,
 * assigning or passing it copies every field, so updates made to a copy never reach the original.
 */
using JetBrains.Diagnostics;
using JetBrains.Util;
using System;
using System.Text;

namespace DPA.Core.Session
{
  public struct SessionDataStatistics
  {
    /// <summary>
    /// Every long field defaults to 0, so a field that is never assigned still prints, as 0.
    /// Nothing in this type changes these values.
    /// </summary>
    public long OnModuleLoad;
    public long OnMethodLoad;
    public long OnMethodOffsets;
    public long OnAllocationTick;
    public long OnGcStart;
    public long OnGcStop;
    public long OnGcHeapStat;
    public long OnSumEventCounter;
    public long OnMeanEventCounter;
    public long OnCounterRateValuePublished;
    public long OnGaugeValuePublished;
    public long OnHistogramValuePublished;
    public long OnUpDownCounterRateValuePublished;
    public long OnConnectionOpened;
    public long OnConnectionClosed;
    public long OnCommandExecuting;
    public long OnCommandExecuted;
    public long OnCommandError;
    public long OnCommandCanceled;
    public long OnCommandDataReaderDisposing;
    public long OnAspBeforeEvent;
    public long OnAspNetCoreAfterControllerActionMethod;
    public long OnAspNetCoreAfterHandlerMethod;
    public long OnAspNetCoreAfterViewComponent;
    public long OnDebuggerBreak;
    public long OnDebuggerContinue;
    public long OnSample;
    public long OnCSwitch;
    public long OnDebugIpcStart;
    public long OnDebugIpcStop;
    public long OnMessageCheckDelay;
    public long OnInputProcessDelay;

    /// <summary>
    /// Defaults to TimeSpan.Zero and prints in TimeSpan's standard format, so 90 seconds shows as
    /// Duration=00:01:30.
    /// </summary>
    public TimeSpan Duration;

    /// <summary>
    /// These sizes are printed exactly as stored, with no unit conversion or formatting.
    /// </summary>
    public long SectionSizeProfilerSessionData;
    public long SectionSizeEnvironment;
    public long SectionSizeUnresolvedCallTree;
    public long SectionSizeSectionHeaders;
    public long SectionSizeETWModuleData;
    public long SectionSizeETWNativeModuleResolveData;
    public long SectionSizeETWNativeModule;
    public long SectionSizeETWManagedFunctionResolveData;
    public long SectionSizeETWManagedFunctionData;
    public long SectionSizeETWManagedFunction;
    public long SectionSizeETWManagedModule;
    public long SectionSizeModulePath;
    public long SectionSizeMonoEvents;
    public long SectionSizeNetRundownProvider;
    public long SectionSizeDiagnosticSourceParsedEvents;
    public long SectionSizeSystemDiagnosticsMetrics;
    public long SectionSizeCountersEvents;
    public long SectionSizeDebuggerWorkerEvents;
    public long SectionSizeInputDelays;
    public long SectionSizeKernelThread;
    public long SectionSizeKernelCallStacks;
    public long SectionSizeKernelPerfInfo;
    public long SectionSizeEventPipeSequencePoints;

    /// <summary>
    /// Stored on its own rather than summed from the section sizes. Log prints it unchanged, so it
    /// need not equal their total.
    /// </summary>
    public long SnapshotSizeTotalReady;

    /// <summary>
    /// Any field added to the struct also needs its own line here, because nothing lists the fields
    /// automatically.
    /// </summary>
    public void Log(ILogger logger, LoggingLevel level)
    {
      // Return early so the builder and the 57 interpolated lines are never created when this
      // level is off. That keeps frequent calls cheap on a quiet logger.
      if (!logger.IsEnabled(level))
      {
        return;
      }

      var stringBuilder = new StringBuilder();
      // A header line comes first, then one name=value line per field in declaration order, such
      // as OnGcStart=12. Using nameof keeps each label in step when a field is renamed.
      stringBuilder.AppendLine("Session statistics");
      stringBuilder.AppendLine($"{nameof(OnModuleLoad)}={OnModuleLoad}");
      stringBuilder.AppendLine($"{nameof(OnMethodLoad)}={OnMethodLoad}");
      stringBuilder.AppendLine($"{nameof(OnMethodOffsets)}={OnMethodOffsets}");
      stringBuilder.AppendLine($"{nameof(OnAllocationTick)}={OnAllocationTick}");
      stringBuilder.AppendLine($"{nameof(OnGcStart)}={OnGcStart}");
      stringBuilder.AppendLine($"{nameof(OnGcStop)}={OnGcStop}");
      stringBuilder.AppendLine($"{nameof(OnGcHeapStat)}={OnGcHeapStat}");
      stringBuilder.AppendLine($"{nameof(OnSumEventCounter)}={OnSumEventCounter}");
      stringBuilder.AppendLine($"{nameof(OnMeanEventCounter)}={OnMeanEventCounter}");
      stringBuilder.AppendLine($"{nameof(OnCounterRateValuePublished)}={OnCounterRateValuePublished}");
      stringBuilder.AppendLine($"{nameof(OnGaugeValuePublished)}={OnGaugeValuePublished}");
      stringBuilder.AppendLine($"{nameof(OnHistogramValuePublished)}={OnHistogramValuePublished}");
      stringBuilder.AppendLine($"{nameof(OnUpDownCounterRateValuePublished)}={OnUpDownCounterRateValuePublished}");
      stringBuilder.AppendLine($"{nameof(OnConnectionOpened)}={OnConnectionOpened}");
      stringBuilder.AppendLine($"{nameof(OnConnectionClosed)}={OnConnectionClosed}");
      stringBuilder.AppendLine($"{nameof(OnCommandExecuting)}={OnCommandExecuting}");
      stringBuilder.AppendLine($"{nameof(OnCommandExecuted)}={OnCommandExecuted}");
      stringBuilder.AppendLine($"{nameof(OnCommandError)}={OnCommandError}");
      stringBuilder.AppendLine($"{nameof(OnCommandCanceled)}={OnCommandCanceled}");
      stringBuilder.AppendLine($"{nameof(OnCommandDataReaderDisposing)}={OnCommandDataReaderDisposing}");
      stringBuilder.AppendLine($"{nameof(OnAspBeforeEvent)}={OnAspBeforeEvent}");
      stringBuilder.AppendLine($"{nameof(OnAspNetCoreAfterControllerActionMethod)}={OnAspNetCoreAfterControllerActionMethod}");
      stringBuilder.AppendLine($"{nameof(OnAspNetCoreAfterHandlerMethod)}={OnAspNetCoreAfterHandlerMethod}");
      stringBuilder.AppendLine($"{nameof(OnAspNetCoreAfterViewComponent)}={OnAspNetCoreAfterViewComponent}");
      stringBuilder.AppendLine($"{nameof(OnDebuggerBreak)}={OnDebuggerBreak}");
      stringBuilder.AppendLine($"{nameof(OnDebuggerContinue)}={OnDebuggerContinue}");
      stringBuilder.AppendLine($"{nameof(OnSample)}={OnSample}");
      stringBuilder.AppendLine($"{nameof(OnCSwitch)}={OnCSwitch}");
      stringBuilder.AppendLine($"{nameof(OnDebugIpcStart)}={OnDebugIpcStart}");
      stringBuilder.AppendLine($"{nameof(OnDebugIpcStop)}={OnDebugIpcStop}");
      stringBuilder.AppendLine($"{nameof(OnMessageCheckDelay)}={OnMessageCheckDelay}");
      stringBuilder.AppendLine($"{nameof(OnInputProcessDelay)}={OnInputProcessDelay}");

      // This line uses the TimeSpan format rather than a raw number, unlike every other line.
      stringBuilder.AppendLine($"{nameof(Duration)}={Duration}");

      stringBuilder.AppendLine($"{nameof(SectionSizeProfilerSessionData)}={SectionSizeProfilerSessionData}");
      stringBuilder.AppendLine($"{nameof(SectionSizeEnvironment)}={SectionSizeEnvironment}");
      stringBuilder.AppendLine($"{nameof(SectionSizeUnresolvedCallTree)}={SectionSizeUnresolvedCallTree}");
      stringBuilder.AppendLine($"{nameof(SectionSizeSectionHeaders)}={SectionSizeSectionHeaders}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWModuleData)}={SectionSizeETWModuleData}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWNativeModuleResolveData)}={SectionSizeETWNativeModuleResolveData}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWNativeModule)}={SectionSizeETWNativeModule}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWManagedFunctionResolveData)}={SectionSizeETWManagedFunctionResolveData}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWManagedFunctionData)}={SectionSizeETWManagedFunctionData}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWManagedFunction)}={SectionSizeETWManagedFunction}");
      stringBuilder.AppendLine($"{nameof(SectionSizeETWManagedModule)}={SectionSizeETWManagedModule}");
      stringBuilder.AppendLine($"{nameof(SectionSizeModulePath)}={SectionSizeModulePath}");
      stringBuilder.AppendLine($"{nameof(SectionSizeMonoEvents)}={SectionSizeMonoEvents}");
      stringBuilder.AppendLine($"{nameof(SectionSizeNetRundownProvider)}={SectionSizeNetRundownProvider}");
      stringBuilder.AppendLine($"{nameof(SectionSizeDiagnosticSourceParsedEvents)}={SectionSizeDiagnosticSourceParsedEvents}");
      stringBuilder.AppendLine($"{nameof(SectionSizeSystemDiagnosticsMetrics)}={SectionSizeSystemDiagnosticsMetrics}");
      stringBuilder.AppendLine($"{nameof(SectionSizeCountersEvents)}={SectionSizeCountersEvents}");
      stringBuilder.AppendLine($"{nameof(SectionSizeDebuggerWorkerEvents)}={SectionSizeDebuggerWorkerEvents}");
      stringBuilder.AppendLine($"{nameof(SectionSizeInputDelays)}={SectionSizeInputDelays}");
      stringBuilder.AppendLine($"{nameof(SectionSizeKernelThread)}={SectionSizeKernelThread}");
      stringBuilder.AppendLine($"{nameof(SectionSizeKernelCallStacks)}={SectionSizeKernelCallStacks}");
      stringBuilder.AppendLine($"{nameof(SectionSizeKernelPerfInfo)}={SectionSizeKernelPerfInfo}");
      stringBuilder.AppendLine($"{nameof(SectionSizeEventPipeSequencePoints)}={SectionSizeEventPipeSequencePoints}");

      // This line comes last, after the 23 section sizes.
      stringBuilder.AppendLine($"{nameof(SnapshotSizeTotalReady)}={SnapshotSizeTotalReady}");

      // The whole block goes out as a single log call, so its lines stay together in the log
      // output.
      logger.Log(level, stringBuilder.ToString(), null);
    }
  }
}
