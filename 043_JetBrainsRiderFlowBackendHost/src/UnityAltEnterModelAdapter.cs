/*
 * Exposes the two alt-enter properties of a Unity protocol model through the adapter interface
 * that the shared controller consumes, holding the model's own property objects rather than new
 * ones.
 */
using JetBrains.RdBackend.Common.Features.Intentions;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Popups;
using JetBrains.Collections.Viewable;

namespace JetBrains.RiderFlow.BackendHost
{
    public class UnityAltEnterModelAdapter : IAltEnterModelAdapter
    {
        public IViewableProperty<IRdPopupMenuModel> AltEnterPopup { get; }
        public IViewableProperty<bool> AltEnterPopupRequested { get; }
        
        public UnityAltEnterModelAdapter(UnityAltEnterModel altEnterModel)
        {
            AltEnterPopup = altEnterModel.AltEnterPopup;
            AltEnterPopupRequested = altEnterModel.AltEnterPopupRequested;
        }
    }
}
