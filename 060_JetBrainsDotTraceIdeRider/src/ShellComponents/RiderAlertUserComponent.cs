/*
 * Registers a shell component that hands a message box model and a lifetime to its RiderAlertUser
 * base and adds no behaviour of its own.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Application;

namespace JetBrains.DotTrace.Ide.Rider.ShellComponents
{
    [ShellComponent(Instantiation.ProjectModelElement)]
    public class RiderAlertUserComponent : RiderAlertUser
    {
        public RiderAlertUserComponent(
            [NotNull] MessageBoxModel model,
            Lifetime lifetime
        ) : base(model, lifetime)
        {
        }
    }
}
