using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DPA.Core.Model;
using DPA.Core.Presentation.Impl.Highlightings;
using DPA.Core.Processing.Impl.CodebaseFilterService;
using JetBrains.Collections.Viewable;

namespace DPA.Monitoring.Services
{
  /// <summary>
  /// Whether an issue is suppressed by the attributes of the methods on its stack, and the
  /// suppression of an issue by such an attribute on its method.
  /// </summary>
  public interface ISuppressService
  {
    ISignal<SuppressArgs> IssueSuppressed { get; }

    Task<SuppressState<T>> IsSuppressed<T>(StackTrace stackTrace, SuppressIssueType issueType, Func<string, SuppressState<T>> suppressState) where T : struct, IComparable<T>;
    Task<SuppressState<T>> IsSuppressed<T>(Method method, SuppressIssueType issueType, Func<string, SuppressState<T>> suppressState) where T : struct, IComparable<T>;
    Task<SuppressState<T>> IsSuppressed<T>(IAsyncEnumerable<SuppressAttributeData> attributes, SuppressIssueType issueType, Func<string, SuppressState<T>> suppressState) where T : struct, IComparable<T>;
    void SuppressIssue(Method method, SuppressIssueType type, string messageId);

    /// <summary>An issue of the method was suppressed, of the type, with the message id.</summary>
    public sealed record SuppressArgs(Method Method, SuppressIssueType Type, string MessageId);
  }

  /// <summary>
  /// The calls of the solution the monitoring asks about suppression: the methods with a
  /// suppression attribute, the attributes of a method, adding one, and a method's source.
  /// </summary>
  public interface IMonitoringProtocolSolution
  {
    JetBrains.Rd.Tasks.RdCall<JetBrains.Core.Unit, string[]> GetMethodsWithDpaAttribute { get; }
    JetBrains.Rd.Tasks.RdCall<MethodNamePartsStrings, SuppressAttributeData[]> GetMethodDpaAttributes { get; }
    JetBrains.Rd.Tasks.RdCall<SuppressIssueArgs, JetBrains.Core.Unit> SuppressIssue { get; }
    JetBrains.Rd.Tasks.RdCall<MethodNamePartsStrings, string> GetSource { get; }
  }

  /// <summary>The monitoring's settings of the collector's counters and metrics.</summary>
  public interface IMonitoringSettingsService
  {
    JetBrains.DataFlow.IProperty<Counters.CounterProtocolSessionSettings> CounterProtocolSessionSettings { get; }
  }
}
