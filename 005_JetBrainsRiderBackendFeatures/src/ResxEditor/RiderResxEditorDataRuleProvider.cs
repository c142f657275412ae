using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.I18n.Services.ResxEditor;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.ResxEditor
{
    /// <summary>
    /// Gives the actions of the resx editor the context of the editor that the IDE shows: the context
    /// registered last, for as long as its content lasts.
    /// </summary>
    [SolutionComponent]
    public class RiderResxEditorDataRuleProvider
    {
        public IProperty<ResxEditorContext> Context { get; } = new Property<ResxEditorContext>("RiderResxEditorDataRuleProvider.Context");

        public void RegisterContext(Lifetime lifetime, [NotNull] ResxEditorContext context)
        {
            lifetime.Bracket(() => Context.Value = context, () =>
            {
                if (Context.Value == context) Context.Value = null;
            });
        }
    }
}
