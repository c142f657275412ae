/*
 * Holds the UI context model currently supplied by the protocol and forwards stamp requests to it.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.Rider.Model.UiContext;

namespace JetBrains.RiderFlow.BackendHost
{
    [ShellComponent]
    public class UnityUiContextModel : IUiContextModel
    {
        public List<ContextPair> BuildStamps(ICollection<ContextKey> keys)
        {
            // BuildStamps is valid only while a protocol model is set; otherwise the assertion
            // fails.
            Assertion.Assert(ProtocolUiContextModel.HasValue, "ProtocolUiContextModel.HasValue()");
            return ProtocolUiContextModel.Value.BuildStamps(keys);
        }

        public readonly IViewableProperty<UiContextModel> ProtocolUiContextModel = new ViewableProperty<UiContextModel>();
    }
}
