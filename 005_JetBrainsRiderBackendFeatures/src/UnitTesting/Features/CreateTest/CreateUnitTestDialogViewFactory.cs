/*
 * Builds the Rider UI for the create-unit-test dialog. Each dialog field is turned into a property
 * tied to the given lifetime and bound to a combo box or text box. The controls are then laid out
 * in a vertical grid: a header, a main field grid, and an advanced grid inside a collapsible
 * panel. The icon host supplied by the container is held for the whole component and passed to
 * each notification row.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.BindableLinq;
using JetBrains.Application.UI.BindableLinq.DataFlow;
using JetBrains.Application.UI.BindableLinq.Extensions;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Features.CreateTest
{
    [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
    class CreateUnitTestDialogViewFactory : NoopCreateUnitTestDialogViewFactory
    {
        /// <summary>
        /// Passed to all three notification rows so they can show their icons.
        /// </summary>
        [NotNull] private readonly IconHostBase myIconHost;

        public CreateUnitTestDialogViewFactory([NotNull] IconHostBase iconHost)
        {
            myIconHost = iconHost;
        }

        public override BeControl Compose(Lifetime lifetime, ICreateUnitTestDialog dialog)
        {
            // ToList copies the project names once, when Compose runs. The editable combo box
            // writes whatever the user types into CustomProjectName rather than picking from a
            // fixed set.
            var projectNames = dialog.Projects.Select(x => x.Name).ToList();
            BeComboBox projects = dialog.CustomProjectName.ToProperty(lifetime)
                                        .GetEditableBeComboBox(lifetime, projectNames);
            // Frameworks and templates are wrapped as list events bound to the lifetime, so each
            // combo box gets an event source rather than a copied list.
            IListEvents<ITestFrameworkGroup> testFrameworks = dialog.TestFrameworks.AsListEvents(lifetime);
            // Each framework item is drawn by the local TestFramework function declared below. C#
            // allows a local function to be referenced before its declaration.
            BeComboBox testFramework = dialog.TestFramework.ToProperty(lifetime)
                                             .GetBeComboBox(lifetime, testFrameworks, TestFramework);
            IListEvents<Template> fileTemplates = dialog.FileTemplates.AsListEvents(lifetime);
            // Template items show only the template description as a label.
            BeComboBox fileTemplate = dialog.FileTemplate.ToProperty(lifetime)
                                            .GetBeComboBox(lifetime, fileTemplates,
                                                (_, it, __) => it.Description.GetBeLabel());
            BeTextBox className = dialog.ClassName.ToProperty(lifetime).GetBeTextBox(lifetime);
            BeTextBox destination = dialog.Destination.ToProperty(lifetime)
                                          .SelectTwoWay(lifetime, p => p, x => x)
                                          .GetBeTextBox(lifetime);

            // Lays out one framework item: the name on the left, a spacer that takes the free
            // width, and the origin on the right in a custom text size.
            BeControl TestFramework(Lifetime lt, ITestFrameworkGroup it, ComboItemProperties a) =>
                BeControls.GetGrid()
                          .AddElement(it.Name.GetBeLabel())
                          .AddElement(BeControls.GetSpacer(), BeSizingType.Fill)
                          .AddElement(it.Origin.GetBeLabel(lt).WithCustomTextSize());

            BeTextBox ns = dialog.Namespace.ToProperty(lifetime).GetBeTextBox(lifetime);
            // Both span grids use this column pair: labels take only the width they need, and
            // controls fill the rest of the row.
            var spanDef = new[] {(BeSizingType.Fit, "Label"), (BeSizingType.Fill, "Control")};
            // Each notification row sits directly after the field it belongs to. Destination,
            // namespace and file template go in the second grid. Its panel's expanded state is
            // bound to ShowAdvancedOptions, so toggling the panel and changing that dialog value
            // stay in step.
            return BeControls.GetGrid(GridOrientation.Vertical)
                             .AddElement(BeControls.GetHeader(dialog.HeaderDescription))
                             .AddElement(BeControls.GetSpanGrid(spanDef)
                                                   .AddRow(lifetime, dialog, it => it.Project, projects)
                                                   .AddNotificationRow(lifetime, dialog.ProjectNotification, myIconHost)
                                                   .AddRow(lifetime, dialog, it => it.TestFramework, testFramework)
                                                   .AddNotificationRow(lifetime, dialog.TestFrameworkNotification, myIconHost)
                                                   .AddRow(lifetime, dialog, it => it.ClassName, className)
                                                   .AddTestGeneratorSelector(lifetime, dialog))
                             .AddElement(BeControls.GetSpanGrid(spanDef)
                                                   .AddRow(lifetime, dialog, it => it.Destination, destination)
                                                   .AddRow(lifetime, dialog, it => it.Namespace, ns)
                                                   .AddRow(lifetime, dialog, it => it.FileTemplate, fileTemplate)
                                                   .AddNotificationRow(lifetime, dialog.FileTemplateNotification, myIconHost)
                                                   .InCollapsiblePanel(
                                                       lifetime, dialog.GetName(it => it.ShowAdvancedOptions),
                                                       dialog.ShowAdvancedOptions.ToProperty(lifetime)));
        }
    }
}
