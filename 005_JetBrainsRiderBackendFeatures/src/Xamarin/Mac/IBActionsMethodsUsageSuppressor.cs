/*
 * Stops usage inspections from reporting elements marked with Foundation.ActionAttribute, such as
 * action methods wired from storyboards. It reports them as implicitly used with default flags.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac;

[ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class IBActionsMethodsUsageSuppressor : IUsageInspectionsSuppressor
{
  public bool SuppressUsageInspectionsOnElement(IDeclaredElement element, out ImplicitUseKindFlags flags)
  {
    flags = ImplicitUseKindFlags.Default;
    // Elements that cannot carry attributes are never suppressed. The match compares only the
    // attribute's full CLR name string.
    if (element is not IAttributesOwner attributedElement)
      return false;

    // Example: https://docs.microsoft.com/en-us/xamarin/ios/user-interface/controls/menus#creating-and-configuring-a-standard-edit-menu
    return attributedElement.GetAttributeInstances(AttributesSource.All)
      .Any(attribute => attribute.GetClrName().FullName == "Foundation.ActionAttribute");
  }
}
