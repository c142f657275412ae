/*
 * Converts backend type-dependency diagram data into Rd protocol model objects. It handles whole
 * graphs, graph diffs, type popups, member entries and kind enums. Graphs and diffs are flattened
 * into separate lists of nodes, edges and group nodes. Edges embed converted copies of their
 * endpoint nodes, and group nodes refer to their children by CLR full name or by a generated group
 * id. Type popups combine formatted display text with related-type lists fetched from a
 * PopupDataProvider, and each related type goes through ToRdRelatedTypeInfo. The node and type
 * conversions read icons, names and module ids while holding a read lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
    /// <summary>
    /// Static extension methods only, with no shared state. Public methods are entry points for
    /// diagram and popup requests, and the private helpers feed ToRdTypeInfo and
    /// ToRdTypeUsagesInfo.
    /// </summary>
    public static class RiderTypeDependencyDiagramRdExtensions
    {
        /// <summary>
        /// Builds the full diagram model from a graph. The source and fqn arguments pass through
        /// unchanged. Each edge carries its own converted source and target nodes, so a node can
        /// appear both in the node list and inside several edges.
        /// </summary>
        public static Model.RdTypeDependencyDiagramModel ToRdTypeDependencyDiagramModel([NotNull] this TypesDependenciesGraph graph,
                                                                                        [NotNull] Platform.Icons.IconHost iconHost,
                                                                                        Model.RdDiagramCreationSource source,
                                                                                        string fqn)
        {
            var nodes = graph.Nodes.Select(node => node.ToRdClrNode(iconHost)).ToList();
            var edges = graph.Edges.Select(node => node.ToRdDependencyEdge(iconHost)).ToList();
            var groupNodes = graph.GroupNodes.Select(node => node.ToRdClrGroupNode()).ToList();
            return new Model.RdTypeDependencyDiagramModel(source, nodes, edges, groupNodes, fqn);
        }

        [NotNull]
        public static Model.RdTypeDependencyDiagramDiffModel ToRdTypeDependencyDiagramDiffModel([NotNull] this GraphDiff diff, [NotNull] Platform.Icons.IconHost iconHost, [NotNull] string fqn)
        {
            // Splits the diff by runtime kind with OfType, so an element that is neither a type
            // node, an edge nor a group node is silently left out of the result. Added and removed
            // elements are converted the same way, so the frontend matches removals by the
            // converted identity, not by object reference.
            var addedNodes = diff.NewElements.OfType<ITypeElementNode>().Select(node => node.ToRdClrNode(iconHost)).ToList();
            var removedNodes = diff.ElementsToRemove.OfType<ITypeElementNode>().Select(node => node.ToRdClrNode(iconHost)).ToList();
            var addedEdges = diff.NewElements.OfType<IDiagramGraphEdge>().Select(node => node.ToRdDependencyEdge(iconHost)).ToList();
            var removedEdges = diff.ElementsToRemove.OfType<IDiagramGraphEdge>().Select(node => node.ToRdDependencyEdge(iconHost)).ToList();
            var addedGroupNodes = diff.NewElements.OfType<IDiagramGroupNode>().Select(node => node.ToRdClrGroupNode()).ToList();
            var removedGroupNodes = diff.ElementsToRemove.OfType<IDiagramGroupNode>().Select(node => node.ToRdClrGroupNode()).ToList();

            return new Model.RdTypeDependencyDiagramDiffModel(addedNodes, removedNodes, addedEdges, removedEdges, addedGroupNodes, removedGroupNodes, fqn);
        }

        /// <summary>
        /// The node is expected to be a TypeElementNode. The icon comes from the solution's
        /// PsiIconManager for any language and is passed through iconHost so the frontend can
        /// render it. The full CLR name together with the persistent module id identifies the type,
        /// while the node's own Name is only display text.
        /// </summary>
        public static Model.RdDiagramClrNode ToRdClrNode([NotNull] this IDiagramGraphNode node, [NotNull] Platform.Icons.IconHost iconHost)
        {
            var typeElementNode = node as TypeElementNode;
            // The read lock covers both the icon lookup and the name and module queries on the
            // type element.
            using (ReadLockCookie.Create())
            {
                var iconId = typeElementNode.TypeElement.GetSolution().GetComponent<PsiIconManager>()
                                            .GetImage(typeElementNode.TypeElement, KnownLanguage.ANY);
                
                return new Model.RdDiagramClrNode(clrFullName: typeElementNode.TypeElement.GetClrName().FullName,
                                                       psiModuleId: typeElementNode.TypeElement.Module.GetPersistentID(),
                                                       typeKind: typeElementNode.NodeType.ToRdNodeType(),
                                                       icon: iconHost.Transform(iconId),
                                                       displayText: typeElementNode.Name);
            }
        }

        /// <summary>
        /// Edges must implement ITypesRelationEdge, or the cast throws an InvalidCastException. The
        /// endpoints are converted with ToRdClrNode, so they follow that method's TypeElementNode
        /// expectation.
        /// </summary>
        public static Model.RdDiagramDependencyEdge ToRdDependencyEdge(this IDiagramGraphEdge edge, [NotNull] Platform.Icons.IconHost iconHost)
        {
            var source = edge.Source.ToRdClrNode(iconHost);
            var target = edge.Target.ToRdClrNode(iconHost);
            var relationEdge = (ITypesRelationEdge)edge;
            var dependencyKind = relationEdge.Dependency.ToRdDependencyKind();
            // Only aggregation and return-type edges carry a label (the edge name). The boolean is
            // true only for inheritance that is not immediate. The count is the usage total for
            // usage dependencies and 1 for every other kind, so a usage edge backed by 3 usages
            // sends 3.
            return new Model.RdDiagramDependencyEdge(source, target, dependencyKind,
                                                     relationEdge.Dependency is AggregationDependency or ReturnTypeDependency ? edge.Name : null,
                                                     relationEdge.Dependency is InheritanceTypeDependency inheritanceDependency && !inheritanceDependency.IsImmediate,
                                                     (relationEdge.Dependency is UsagesDependency usageDependency ? usageDependency.Usages.Count : 1));
        }

        /// <summary>
        /// The id here is built by GetGroupNodeId, the same function GetSubNodes uses for nested
        /// groups. This keeps a parent's child list in step with the child group's own id.
        /// </summary>
        public static Model.RdDiagramTypeDependencyGroupNode ToRdClrGroupNode(this IDiagramGroupNode groupNode)
        {
            return new Model.RdDiagramTypeDependencyGroupNode(
                GetGroupNodeId(groupNode),
                groupNode.GetGroupingKind(),
                groupNode.Level,
                GetSubNodes(groupNode),
                groupNode.Name);
        }

        /// <summary>
        /// Gives a lighter type summary than ToRdTypeInfo: name, CLR full name, module and icon,
        /// with no related-type lists.
        /// </summary>
        [NotNull]
        public static Model.RdTypeInfoGeneral ToRdTypeInfoGeneral([NotNull] this ITypeElement typeElement, [NotNull] Platform.Icons.IconHost iconHost)
        {
            using (ReadLockCookie.Create())
            {
                var iconId = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);
                return new Model.RdTypeInfoGeneral(shortName: typeElement.ShortName,
                                                  fqn: typeElement.GetClrName().FullName,
                                                  module: typeElement.Module.GetPersistentID(),
                                                  icon: iconHost.Transform(iconId));
            }
        }

        [NotNull]
        public static Model.RdTypeInfo ToRdTypeInfo([NotNull] this ITypeElement typeElement,
                                                    [NotNull] PopupDataProvider popupDataProvider,
                                                    [NotNull] Platform.Icons.IconHost iconHost,
                                                    [NotNull] string fqn,
                                                    [NotNull] TypeElementsDependenciesStore store)
        {
            // The using declaration keeps the read lock until the method returns, so the
            // related-type queries below also run under it.
            using var locks = ReadLockCookie.Create();
            
            var iconId = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);
            var presentationLanguage = typeElement.GetPresentationLanguage();
            // The with expression copies the shared presentation style before changing
            // ShowTypeContainer, so the static style itself stays unchanged.
            var style = XmlDocPresenterUtil.MemberPresentationStyle with { ShowTypeContainer = TypeContainerStyle.CONTAINING_TYPE };

            // Only a valid element goes to DeclaredElementPresenter; an invalid one gets a fixed
            // placeholder text instead.
            var richText = typeElement.IsValid()
                               ? DeclaredElementPresenter.Format(
                                   presentationLanguage,
                                   style,
                                   typeElement,
                                   EmptySubstitution.INSTANCE,
                                   out var _)
                               : new RichText("INVALID ELEMENT");

            // The fqn argument from the caller is sent as-is, separately from fqnClr, which is
            // computed from the element's CLR name.
            return new Model.RdTypeInfo(
                fqn: fqn,
                displayText: richText.ToModelRichText(),
                baseTypes: typeElement.GetBaseTypes(popupDataProvider, iconHost),
                inheritors: typeElement.GetInheritors(popupDataProvider, iconHost),
                injectes: typeElement.GetConstructorInjections(popupDataProvider, iconHost, store),
                references: typeElement.GetReferences(popupDataProvider, iconHost, store),
                shortName: typeElement.ShortName,
                fqnClr: typeElement.GetClrName().FullName,
                module: typeElement.Module.GetPersistentID(),
                icon: iconHost.Transform(iconId)
                );
        }

        /// <summary>
        /// Takes no lock itself. Each usage is converted under its own read lock inside
        /// ToRdRelatedTypeInfo, and no use count is sent.
        /// </summary>
        [NotNull]
        public static Model.RdTypeUsagesInfo ToRdTypeUsagesInfo([NotNull] this ITypeElement typeElement,
                                                                [NotNull] PopupDataProvider popupDataProvider,
                                                                [NotNull] Platform.Icons.IconHost iconHost)
        {
            return new Model.RdTypeUsagesInfo(typeElement.GetUsages(popupDataProvider, iconHost));
        }

        /// <summary>
        /// The useCount value is supplied by the caller and sent unchanged.
        /// </summary>
        public static Model.RdTypeMemberInfo ToRdTypeMemberInfo([NotNull] this ITypeMember typeMember, [NotNull] Platform.Icons.IconHost iconHost, int useCount)
        {
            using var locks = ReadLockCookie.Create();
            
            var iconId = typeMember.GetSolution().GetComponent<PsiIconManager>().GetImage(typeMember, KnownLanguage.ANY);
            var presentationLanguage = typeMember.GetPresentationLanguage();
            // Shows the short name with parameter types but without parameter names, return type
            // or type parameters, so overloads differ only by their parameter types.
            var richText = DeclaredElementPresenter.Format(presentationLanguage, new DeclaredElementPresenterStyle()
            {
                ShowName = NameStyle.SHORT,
                ShowParameterTypes = true,
                ShowParameterNames = false,
                ShowType = TypeStyle.NONE,
                ShowTypeParameters = TypeParameterStyle.NONE
            }, typeMember, out var _);

            // The fqn field receives the formatted signature text, not a qualified name.
            return new Model.RdTypeMemberInfo(
                fqn: richText.ToModelRichText(),
                shortName: typeMember.ShortName,
                icon: iconHost.Transform(iconId),
                useCount: useCount
            );
        }

        /// <summary>
        /// A useCount of -1 (the default) is the sentinel for no count and is sent as null. Any
        /// other value, including 0, is sent as a number.
        /// </summary>
        public static Model.RdRelatedType ToRdRelatedTypeInfo([NotNull] this ITypeElement typeElement, [NotNull] Platform.Icons.IconHost iconHost, int useCount = -1)
        {
            using var locks = ReadLockCookie.Create();
            
            var iconId = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);

            return new Model.RdRelatedType(
                useCount: useCount == -1 ? null : useCount,
                shortName: typeElement.ShortName,
                fqn: typeElement.GetClrName().FullName,
                module: typeElement.Module.GetPersistentID(),
                icon: iconHost.Transform(iconId)
            );
        }

        /// <summary>
        /// Collects base types through the provider's callback, which returns false to reject an
        /// element.
        /// </summary>
        private static List<Model.RdRelatedType> GetBaseTypes([NotNull] this IDeclaredElement typeElement, [NotNull] PopupDataProvider popupDataProvider,
                                                              [NotNull] Platform.Icons.IconHost iconHost)
        {
            // Remembers accepted base types so a type reached by more than one path is listed
            // once.
            var allBaseTypes = new JetHashSet<ITypeElement>();
            return popupDataProvider.GetBaseTypes(typeElement, 0, (element, i) =>
            {
                var baseType = element as ITypeElement;

                // Elements already seen are rejected before the System.Object check.
                if (allBaseTypes.Contains(element))
                    return false;

                // System.Object is left out.
                if (baseType.IsObjectClass())
                    return false;

                allBaseTypes.Add(baseType);
                // OfType drops anything accepted that is not an ITypeElement before conversion.
                return true;
            }).OfType<ITypeElement>().Select(baseType => baseType.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        /// <summary>
        /// Lists only immediate inheritors, not the whole hierarchy below the type.
        /// </summary>
        private static List<Model.RdRelatedType> GetInheritors([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider,
                                                               [NotNull] Platform.Icons.IconHost iconHost)
        {
            return popupDataProvider.GetImmediateInheritors(typeElement).Select(baseType => baseType.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        /// <summary>
        /// Injections come from the dependencies store, not from the PSI alone, so the result
        /// depends on what the store holds.
        /// </summary>
        private static List<Model.RdRelatedType> GetConstructorInjections([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider,
                                                                          [NotNull] Platform.Icons.IconHost iconHost, [NotNull] TypeElementsDependenciesStore store)
        {
            return popupDataProvider.GetConstructorInjections(typeElement, store).Select(constructorInjection => constructorInjection.ToRdRelatedTypeInfo(iconHost))
                                    .ToList();
        }

        /// <summary>
        /// Unlike the other lists, references send a use count, taken from the reference's usage
        /// total. A reference with 2 usages produces useCount 2.
        /// </summary>
        private static List<Model.RdRelatedType> GetReferences([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider,
                                                               [NotNull] Platform.Icons.IconHost iconHost, [NotNull] TypeElementsDependenciesStore store)
        {
            return popupDataProvider.GetReferences(typeElement, store).Select(reference => reference.TargetTypeElement.ToRdRelatedTypeInfo(iconHost, reference.Usages.Count))
                                    .ToList();
        }

        /// <summary>
        /// Usages use the default -1 count, so each entry's useCount is null.
        /// </summary>
        private static List<Model.RdRelatedType> GetUsages([NotNull] this IDeclaredElement declaredElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] Platform.Icons.IconHost iconHost)
        {
            return popupDataProvider.GetUsages(declaredElement).Select(usage => usage.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        /// <summary>
        /// The checks run in sequence on the dependency's Type. A type matching none of the listed
        /// ones falls back to Injection, the same result as a real injection.
        /// </summary>
        public static Model.RdDependencyKind ToRdDependencyKind(this TypeElementsDependency relationType)
        {
            if (relationType.Type == TypeElementDependencyType.Aggregation)
                return Model.RdDependencyKind.Aggregation;

            if (relationType.Type == TypeElementDependencyType.Usages)
                return Model.RdDependencyKind.Usage;

            if (relationType.Type == TypeElementDependencyType.ReturnType)
                return Model.RdDependencyKind.ReturnType;

            if (relationType.Type == TypeElementDependencyType.Inheritance)
                return Model.RdDependencyKind.Inheritance;

            if (relationType.Type == TypeElementDependencyType.Injection)
                return Model.RdDependencyKind.Injection;

            return Model.RdDependencyKind.Injection;
        }

        /// <summary>
        /// Reverses ToRdDependencyKind. Any unlisted value maps to Injection, so the five named
        /// kinds survive a round trip, for example Usage to Usages and back to Usage.
        /// </summary>
        public static TypeElementDependencyType ToTypeElementsDependency(this Model.RdDependencyKind relationType)
        {
            return relationType switch
            {
                Model.RdDependencyKind.Aggregation => TypeElementDependencyType.Aggregation,
                Model.RdDependencyKind.Usage => TypeElementDependencyType.Usages,
                Model.RdDependencyKind.ReturnType => TypeElementDependencyType.ReturnType,
                Model.RdDependencyKind.Inheritance => TypeElementDependencyType.Inheritance,
                Model.RdDependencyKind.Injection => TypeElementDependencyType.Injection,
                _ => TypeElementDependencyType.Injection
            };
        }

        /// <summary>
        /// Node types outside the six listed map to Unknown instead of throwing.
        /// </summary>
        public static Model.RdClrNodeKind ToRdNodeType(this TypeElementNodeType nodeType)
        {
            return nodeType switch
            {
                TypeElementNodeType.CLASS => Model.RdClrNodeKind.Class,
                TypeElementNodeType.STRUCT => Model.RdClrNodeKind.Struct,
                TypeElementNodeType.INTERFACE => Model.RdClrNodeKind.Interface,
                TypeElementNodeType.ENUM => Model.RdClrNodeKind.Enum,
                TypeElementNodeType.DELEGATE => Model.RdClrNodeKind.Delegate,
                TypeElementNodeType.RECORD => Model.RdClrNodeKind.Record,
                _ => Model.RdClrNodeKind.Unknown
            };
        }

        /// <summary>
        /// The kind is chosen by runtime type: folder groups give Folder, namespace groups give
        /// Namespace, and any other node gives Unknown.
        /// </summary>
        public static Model.RdGroupingKind GetGroupingKind(this IDiagramGraphNode graphNode)
        {
            return graphNode switch
            {
                ProjectFolderGroupNode _ => Model.RdGroupingKind.Folder,
                NamespaceGroupNode _ => Model.RdGroupingKind.Namespace,
                _ => Model.RdGroupingKind.Unknown
            };
        }

        public static string GetGroupNodeId([NotNull] this IDiagramGroupNode groupNode)
        {
            // Joins the object's hash code and name with a dot, so a group with hash 42 named
            // Services gets the id 42.Services. The id stays stable only while the same group
            // object and its hash code are reused.
            return $"{groupNode.GetHashCode()}.{groupNode.Name}";
        }

        private static List<string> GetSubNodes(IDiagramGroupNode groupNode)
        {
            // Child ids come in a fixed order: type nodes by CLR full name, then folder groups,
            // then namespace groups, each by GetGroupNodeId. A type node without a type element
            // yields null through ?., and the final Where removes it.
            return groupNode.NestedElements.OfType<TypeElementNode>().Select(node => node.TypeElement?.GetClrName().FullName)
                            .Concat(groupNode.NestedElements.OfType<ProjectFolderGroupNode>().Select<ProjectFolderGroupNode, string>(GetGroupNodeId))
                            .Concat(groupNode.NestedElements.OfType<NamespaceGroupNode>().Select<NamespaceGroupNode, string>(GetGroupNodeId))
                            .Where(fullName => fullName != null).ToList();
        }
    }
}
