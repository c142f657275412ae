/*
 * Shows message boxes through Rider's MessageBox RPC model and turns the user's choice into a
 * DialogBoxCommandId. Alert sends one synchronous call and waits. AlertAsync starts the call under
 * the stored lifetime and copies its result into a TaskCompletionSource. Two continuations then
 * handle the outcomes: success and failure. Both overloads of ConvertType map button flags to one
 * of four box layouts, and ConvertResponse maps the four reply values back. Every box is sent with
 * an empty title and the Information icon.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.UI.ComponentsManagement.ViewManagement;
using JetBrains.Common.Util.ViewModel.ModalWindows;
using JetBrains.DotTrace.Ide.Core.UnitTesting;
using JetBrains.Interop.WinApi;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Ide.Rider.ShellComponents
{
  public class RiderAlertUser : IAlertUser
  {
    /// <summary>
    /// int.MaxValue milliseconds is about 24.8 days, so in practice a synchronous dialog call waits
    /// until the user answers.
    /// </summary>
    private readonly RpcTimeouts myEndlessTimeout = new RpcTimeouts(TimeSpan.FromMilliseconds(int.MaxValue), TimeSpan.FromMilliseconds(int.MaxValue));
    protected readonly MessageBoxModel myModel;
    protected readonly ILogger myLogger;
    protected readonly Lifetimes.Lifetime myLifetime;

    public RiderAlertUser([NotNull] MessageBoxModel model, Lifetime lifetime)
    {
      myModel = model;
      myLogger = Logger.GetLogger<RiderAlertUser>();
      myLifetime = lifetime;
    }

    public DialogBoxCommandId Alert(string message, MessageBoxFlags flags)
    {
      var type = ConvertType(flags);
      var messageBoxModel = new RdMessageBoxModel(message, string.Empty, type, RdMessageBoxIconType.Information);
      // Sync blocks the calling thread until Rider replies; any reply outside the four handled
      // values makes ConvertResponse throw.
      var result = myModel.MessageBox.Sync(messageBoxModel, myEndlessTimeout);
      var response = ConvertResponse(result);
      return response;
    }

    public void AlertAsync(string message, MbButton buttons, MbIcon icon, Action<DialogBoxCommandId> resultCallback = null)
    {
      var type = ConvertType(buttons);
      // The completion source turns the RD result callback into a Task, so ContinueWith can
      // separate success from failure.
      var tcs = new TaskCompletionSource<RdMessageBoxResponse>();

      var messageBoxModel = new RdMessageBoxModel(message, string.Empty, type, RdMessageBoxIconType.Information);
      myModel.MessageBox
        .Start(myLifetime, messageBoxModel)
        .Result.Advise(myLifetime, taskRes =>
        {
          // Each handled status completes the task exactly once; the continuations below run only
          // after one of these branches has fired.
          switch (taskRes.Status)
          {
            case RdTaskStatus.Success: tcs.SetResult(taskRes.Result); break;
            case RdTaskStatus.Faulted: tcs.SetException(taskRes.Error!); break;
            case RdTaskStatus.Canceled: tcs.SetCanceled(); break;
          }
        });

      // Runs only when the dialog returned a value, and converts that value before handing it to
      // the callback.
      tcs.Task.ContinueWith(
        (Task<RdMessageBoxResponse> task, object _) =>
        {
          if (resultCallback == null) return;
          var response = ConvertResponse(task.Result);
          // The callback is invoked asynchronously, on the thread pool.
          Task.Run(() => resultCallback(response));
        },
        null,
        CancellationToken.None,
        TaskContinuationOptions.OnlyOnRanToCompletion,
        TaskScheduler.Current);

      // Runs on fault or cancellation. When a callback was given, the error is logged and the
      // callback is answered with Cancel, so the caller still gets a reply.
      tcs.Task.ContinueWith(
        (Task<RdMessageBoxResponse> task, object _) =>
        {
          if (resultCallback == null) return;

          // A cancelled task carries no exception, so only the message is logged.
          if (task.IsFaulted) myLogger.Error(task.Exception, "Rider dialog request has been failed");
          else myLogger.Error("Rider dialog request has been failed");
          Task.Run(() => resultCallback(DialogBoxCommandId.Cancel));
        },
        null,
        CancellationToken.None,
        TaskContinuationOptions.NotOnRanToCompletion,
        TaskScheduler.Current);
    }

    private static DialogBoxCommandId ConvertResponse(RdMessageBoxResponse response)
    {
      switch (response)
      {
        case RdMessageBoxResponse.Yes: return DialogBoxCommandId.Yes;
        case RdMessageBoxResponse.No: return DialogBoxCommandId.No;
        case RdMessageBoxResponse.Cancel: return DialogBoxCommandId.Cancel;
        case RdMessageBoxResponse.Ok: return DialogBoxCommandId.Ok;
        // Any reply other than the four handled values throws instead of falling back to a
        // default.
        default: throw new NotSupportedException($"Rider dialog response '{response}' is not supported");
      }
    }

    /// <summary>
    /// Checks Yes/No first, then Yes/No/Cancel, then Ok/Cancel; no flag gives a plain Ok box.
    /// </summary>
    private static RdMessageBoxType ConvertType(MessageBoxFlags flags)
    {
      var type = RdMessageBoxType.Ok;
      // HasFlag is a bit test, so a combined value that contains the Yes/No bits is shown as
      // Yes/No; Yes/No/Cancel holds the Ok/Cancel bit, so it is tested before Ok/Cancel.
      if (flags.HasFlag(MessageBoxFlags.MB_YESNO)) type = RdMessageBoxType.YesNo;
      else if (flags.HasFlag(MessageBoxFlags.MB_YESNOCANCEL)) type = RdMessageBoxType.YesNoCancel;
      else if (flags.HasFlag(MessageBoxFlags.MB_OKCANCEL)) type = RdMessageBoxType.OkCancel;
      return type;
    }

    /// <summary>
    /// Uses the same test order as the MessageBoxFlags overload, so a value holding the Yes/No bits
    /// gives Yes/No, and Yes/No/Cancel is checked before Ok/Cancel.
    /// </summary>
    private static RdMessageBoxType ConvertType(MbButton mButton)
    {
      var type = RdMessageBoxType.Ok;
      if (mButton.HasFlag(MbButton.MB_YESNO)) type = RdMessageBoxType.YesNo;
      else if (mButton.HasFlag(MbButton.MB_YESNOCANCEL)) type = RdMessageBoxType.YesNoCancel;
      else if (mButton.HasFlag(MbButton.MB_OKCANCEL)) type = RdMessageBoxType.OkCancel;
      return type;
    }
  }
}
