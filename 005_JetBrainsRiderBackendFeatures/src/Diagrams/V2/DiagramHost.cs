/*
 * Connects the solution's diagram protocol model to a type dependency diagram provider, so the
 * other side of the protocol can change and query type diagrams. The constructor subscribes a
 * handler to each incoming signal for the given lifetime and registers the three info queries as
 * async calls. Add and remove requests go to the provider, which returns a diff, and the diff is
 * then fired back on HandleTypeDependencyDiagramDiff. Info queries return their data as the call's
 * reply, while navigation and find requests are passed to the provider with no reply at all.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.V2
{
    /// <summary>
    /// Both the model and the provider are fixed at construction, and every handler below works
    /// through these two fields.
    /// </summary>
    [SolutionComponent]
    public class DiagramHost
    {
        private readonly ISolution mySolution;
        private readonly DiagramsV2Model myDiagramsModel;
        private readonly RiderTypeDependencyDiagramProvider myTypeDependencyDiagramProvider;

        public DiagramHost(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] RiderTypeDependencyDiagramProvider typeDependencyDiagramProvider)
        {
            mySolution = solution;
            myDiagramsModel = solution.GetProtocolSolution().GetDiagramsV2Model();
            myTypeDependencyDiagramProvider = typeDependencyDiagramProvider;

            // Advise keeps each subscription only while the constructor's lifetime lasts. The
            // mutation handlers answer by firing a separate signal rather than by returning a
            // value.
            myDiagramsModel.AddTypes.Advise(lifetime, AddTypeToDiagram);
            myDiagramsModel.AddAllReferencedTypes.Advise(lifetime, AddAllReferencedTypes);
            myDiagramsModel.RemoveNodes.Advise(lifetime, RemoveNodes);
            myDiagramsModel.RemoveEdges.Advise(lifetime, RemoveEdges);
            myDiagramsModel.RemoveGroupNodes.Advise(lifetime, RemoveGroupNodes);
            // SetAsync registers a handler whose task result becomes the reply to the caller.
            // Unlike the Advise subscriptions, it is not given the lifetime here.
            myDiagramsModel.GetNodeInfo.SetAsync(GetNodeInfo);
            myDiagramsModel.GetNodeUsagesInfo.SetAsync(GetNodeUsagesInfo);
            myDiagramsModel.GetEdgeInfo.SetAsync(GetEdgeInfo);
            // The two GoToDeclaration overloads are told apart only by their request type. The
            // member variant also passes the member name.
            myDiagramsModel.GoToDeclaration.Advise(lifetime, GoToDeclaration);
            myDiagramsModel.GoToTypeMemberDeclaration.Advise(lifetime, GoToDeclaration);
            myDiagramsModel.FindAllReferences.Advise(lifetime, FindAllReferences);
            myDiagramsModel.FindAllUsages.Advise(lifetime, FindAllUsages);
        }

        /// <summary>
        /// Other backend code uses this to push a whole diagram model outward. The incoming
        /// requests then refer to that diagram by the Fqn they carry.
        /// </summary>
        public void ShowTypeDependencyDiagram(RdTypeDependencyDiagramModel model)
        {
            myDiagramsModel.ShowTypeDependencyDiagram.Fire(model);
        }

        private void AddTypeToDiagram(RdAddTypesRequest context)
        {
            var projectModelElementIds = context.ProjectModelElementIds;
            // The diff describes only what changed in the diagram, and the same fire-the-diff
            // pattern repeats in the four handlers below.
            var diff = myTypeDependencyDiagramProvider.AddTypes(context.Fqn, projectModelElementIds);
            myDiagramsModel.HandleTypeDependencyDiagramDiff.Fire(diff);
        }

        private void AddAllReferencedTypes(RdAddAllReferencedTypesRequest context)
        {
            var diff = myTypeDependencyDiagramProvider.AddAllReferencedTypes(context.Fqn, context.Nodes);
            myDiagramsModel.HandleTypeDependencyDiagramDiff.Fire(diff);
        }


        private void RemoveNodes(RdRemoveNodesRequest context)
        {
            var diff = myTypeDependencyDiagramProvider.RemoveNodes(context.Fqn, context.Nodes);
            myDiagramsModel.HandleTypeDependencyDiagramDiff.Fire(diff);
        }

        private void RemoveEdges(RdRemoveEdgesRequest context)
        {
            var diff = myTypeDependencyDiagramProvider.RemoveEdges(context.Fqn, context.Edges);
            myDiagramsModel.HandleTypeDependencyDiagramDiff.Fire(diff);
        }

        private void RemoveGroupNodes(RdRemoveGroupNodesRequest context)
        {
            var diff = myTypeDependencyDiagramProvider.RemoveGroupNodes(context.Fqn, context.GroupNodeIds);
            myDiagramsModel.HandleTypeDependencyDiagramDiff.Fire(diff);
        }

        private Task<RdTypeInfo> GetNodeInfo(Lifetime lifetime, RdGetNodeInfoRequest context)
        {
            // Commits pending document changes before reading, so the provider sees current code.
            // The provider call then runs as a background read whose task completes the protocol
            // call; the request lifetime bounds that work.
            return mySolution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lifetime, () => myTypeDependencyDiagramProvider.GetNodeData(context.Fqn, context.ClrFullName));
        }

        private Task<RdTypeUsagesInfo> GetNodeUsagesInfo(Lifetime lifetime, RdGetNodeInfoRequest context)
        {
            return mySolution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lifetime, () => myTypeDependencyDiagramProvider.GetNodeUsagesData(context.Fqn, context.ClrFullName));
        }

        private Task<RdDependencyInfo> GetEdgeInfo(Lifetime lifetime, RdGetEdgeInfoRequest context)
        {
            // Edges are identified by both endpoint names plus the dependency kind, so two edges
            // between the same types can carry different data.
            return mySolution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lifetime, () => myTypeDependencyDiagramProvider.GetEdgeData(context.Fqn, context.SourceClrFullName, context.TargetClrFullName, context.DependencyKind));
        }

        private void GoToDeclaration(RdGoToDeclarationRequest context)
        {
            // Navigation is fire-and-forget, and ModuleId travels with the type name so that types
            // in different modules are not confused.
            myTypeDependencyDiagramProvider.GoToDeclaration(context.ClrFullName, context.ModuleId);
        }

        private void GoToDeclaration(RdGoToTypeMemberDeclarationRequest context)
        {
            myTypeDependencyDiagramProvider.GoToDeclaration(context.ClrFullName, context.ModuleId, context.TypeMemberName);
        }

        private void FindAllReferences(RdFindAllReferencesRequest context)
        {
            // FindAllReferences and FindAllUsages receive identical arguments and differ only in
            // the provider method they call.
            myTypeDependencyDiagramProvider.FindAllReferences(context.ClrFullName, context.ModuleId);
        }

        private void FindAllUsages(RdFindAllUsagesRequest context)
        {
            myTypeDependencyDiagramProvider.FindAllUsages(context.ClrFullName, context.ModuleId);
        }
    }
}
