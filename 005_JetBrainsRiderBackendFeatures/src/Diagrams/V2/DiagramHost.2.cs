/*
 * Connects TypeDependencyDiagramProvider to the diagrams protocol model of the solution. The
 * constructor installs synchronous handlers for node, node-usage and edge queries and subscribes
 * to navigation and search signals. Each handler forwards its request fields to the provider.
 * ShowTypeDependencyDiagram sends data the other way, firing a model signal with a graph that the
 * diagram actions have built.
 */
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.V2
{
    [SolutionComponent]
    public class DiagramHost
    {
        private readonly ISolution mySolution;
        private readonly DiagramsV2Model myDiagramsModel;
        private readonly TypeDependencyDiagramProvider myTypeDependencyDiagramProvider;
        private readonly IMainWindowPopupWindowContext myPopupWindowContext;

        /// <summary>
        /// The signal subscriptions end with the given lifetime, while the SetSync handlers are
        /// installed without one.
        /// </summary>
        public DiagramHost(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] TypeDependencyDiagramProvider typeDependencyDiagramProvider)
        {
            mySolution = solution;
            myDiagramsModel = solution.GetProtocolSolution().GetDiagramsV2Model();
            myTypeDependencyDiagramProvider = typeDependencyDiagramProvider;

            myDiagramsModel.GetNodeInfo.SetSync(GetNodeInfo);
            myDiagramsModel.GetNodeUsagesInfo.SetSync(GetNodeUsagesInfo);
            myDiagramsModel.GetEdgeInfo.SetSync(GetEdgeInfo);

            myDiagramsModel.GoToDeclaration.Advise(lifetime, GoToDeclaration);
            // Both navigation signals reach a GoToDeclaration overload chosen by request type, and
            // the type-member variant also passes the member name.
            myDiagramsModel.GoToTypeMemberDeclaration.Advise(lifetime, GoToDeclaration);
            myDiagramsModel.FindAllReferences.Advise(lifetime, FindAllReferences);
            myDiagramsModel.FindAllUsages.Advise(lifetime, FindAllUsages);
        }

        /// <summary>
        /// Fires the model's signal so the peer receives the graph. It is called from the build
        /// callbacks of the diagram actions.
        /// </summary>
        public void ShowTypeDependencyDiagram(RdTypeDependencyDiagramModel model)
        {
            myDiagramsModel.ShowTypeDependencyDiagram.Fire(model);
        }

        /// <summary>
        /// Each query handler ignores its lifetime and answers from the provider, naming the type
        /// by the request's Fqn and CLR full name. Edge queries also pass the target name and the
        /// dependency kind.
        /// </summary>
        private RdTypeInfo GetNodeInfo(Lifetime lifetime, RdGetNodeInfoRequest context) => myTypeDependencyDiagramProvider.GetNodeData(context.Fqn, context.ClrFullName);
        private RdTypeUsagesInfo GetNodeUsagesInfo(Lifetime lifetime, RdGetNodeInfoRequest context) => myTypeDependencyDiagramProvider.GetNodeUsagesData(context.Fqn, context.ClrFullName);
        private RdDependencyInfo GetEdgeInfo(Lifetime lifetime, RdGetEdgeInfoRequest context) => myTypeDependencyDiagramProvider.GetEdgeData(context.Fqn, context.SourceClrFullName, context.TargetClrFullName, context.DependencyKind);

        private void GoToDeclaration(RdGoToDeclarationRequest context) => myTypeDependencyDiagramProvider.GoToDeclaration(context.ClrFullName, context.ModuleId);
        private void GoToDeclaration(RdGoToTypeMemberDeclarationRequest context) => myTypeDependencyDiagramProvider.GoToDeclaration(context.ClrFullName, context.ModuleId, context.TypeMemberName);
        private void FindAllReferences(RdFindAllReferencesRequest context) => myTypeDependencyDiagramProvider.FindAllReferences(context.ClrFullName, context.ModuleId);
        private void FindAllUsages(RdFindAllUsagesRequest context) => myTypeDependencyDiagramProvider.FindAllUsages(context.ClrFullName, context.ModuleId);
    }
}
