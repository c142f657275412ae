/*
 * Turns a type-dependency diagram graph and individual type elements into Rd model objects for the
 * frontend. ToRdTypeDependencyDiagramModel maps the graph's nodes, edges and group nodes
 * separately, and each edge converts its two endpoint nodes again with ToRdClrNode. Group nodes
 * get a string id built from their hash code and name, and GetSubNodes points at child groups with
 * that same id and at child types by CLR full name. The type-info builders take a read lock around
 * PSI access, get the icon from PsiIconManager and pass it through IconHost.Transform. The popup
 * lists come from PopupDataProvider and are mapped to RdRelatedType entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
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
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
    public static class TypeDependencyDiagramRdExtensions
    {
        /// <summary>
        /// The three lists are built independently and fqn is passed into the model unchanged, so
        /// the order of nodes and edges follows the graph's own enumeration order.
        /// </summary>
        public static RdTypeDependencyDiagramModel ToRdTypeDependencyDiagramModel([NotNull] this TypesDependenciesGraph graph, [NotNull] IconHost iconHost, string fqn)
        {
            var rdClrNodes = graph.Nodes.Select(node => ToRdClrNode(node, iconHost)).ToList();
            var rdDependencyEdges = graph.Edges.Select(node => ToRdDependencyEdge(node, iconHost)).ToList();
            var rdGroupNodes = graph.GroupNodes.Select(node => ToRdClrGroupNode(node)).ToList();

            return new RdTypeDependencyDiagramModel(rdClrNodes, rdDependencyEdges, rdGroupNodes, fqn);
        }

        /// <summary>
        /// The read lock covers both the icon lookup and the CLR name lookup. When TypeElement is
        /// null, the icon and full name come out null while NodeType and Name are still read from
        /// the node.
        /// </summary>
        public static RdDiagramClrNode ToRdClrNode([NotNull] this IDiagramGraphNode node, [NotNull] IconHost iconHost)
        {
            var typeElementNode = node as TypeElementNode;
            using (ReadLockCookie.Create())
            {
                var iconImage = typeElementNode.TypeElement?.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElementNode.TypeElement, KnownLanguage.ANY);
                return new RdDiagramClrNode(typeElementNode.TypeElement?.GetClrName().FullName, typeElementNode.NodeType.ToRdNodeType(), iconHost.Transform(iconImage), typeElementNode.Name);
            }
        }

        public static RdDiagramDependencyEdge ToRdDependencyEdge(this IDiagramGraphEdge edge, [NotNull] IconHost iconHost)
        {
            // Endpoints are embedded as full node copies rather than ids, so a node linked by
            // several edges is converted once per edge plus once in the node list.
            var source = ToRdClrNode(edge.Source, iconHost);
            var target = ToRdClrNode(edge.Target, iconHost);
            var kind = ((ITypesRelationEdge)edge).Dependency.ToRdDependencyKind();
            // Only aggregation and return-type dependencies send the edge name as member text.
            // Every other dependency kind sends null.
            var members = ((ITypesRelationEdge)edge).Dependency is AggregationDependency or ReturnTypeDependency
                ? edge.Name
                : null;
            // The last argument is the edge weight: the usage count for a UsagesDependency, for
            // example 4 usages gives 4, and a fixed 1 for all other dependency kinds.
            return new RdDiagramDependencyEdge(source, target, kind, members, ((ITypesRelationEdge)edge).Dependency is UsagesDependency resource ? resource.Usages.Count : 1);
        }

        public static RdDiagramTypeDependencyGroupNode ToRdClrGroupNode(this IDiagramGroupNode groupNode)
        {
            // The id has the form "<hash>.<name>", for example "52341.MyNamespace". It must stay
            // in the same format as GetGroupNodeId so that sub-node lists in parent groups match
            // this node's id.
            return new RdDiagramTypeDependencyGroupNode($"{groupNode.GetHashCode()}.{groupNode.Name}", groupNode.GetGroupingKind(), groupNode.Level, GetSubNodes(groupNode), groupNode.Name);
        }

        [NotNull]
        public static RdTypeInfoGeneral ToRdTypeInfoGeneral([NotNull] this ITypeElement typeElement, [NotNull] IconHost iconHost)
        {
            using (ReadLockCookie.Create())
            {
                var iconImage = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);

                return new RdTypeInfoGeneral(typeElement.ShortName, typeElement.GetClrName().FullName, typeElement.Module.GetPersistentID(), iconHost.Transform(iconImage));
            }
        }

        [NotNull]
        public static RdTypeInfo ToRdTypeInfo([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost, [NotNull] string fqn, [NotNull] TypeElementsDependenciesStore store)
        {
            using (ReadLockCookie.Create())
            {
                var iconImage = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);
                var language = PresentationUtil.GetPresentationLanguage(typeElement);
                // Copies the member presentation style with a `with` expression and only switches
                // the container display to full, so the shared style is left unchanged.
                var style = XmlDocPresenterUtil.MemberPresentationStyle with { ShowTypeContainer = TypeContainerStyle.FULL };
                // An invalid element is not passed to the formatter. Instead it gets the literal
                // text "INVALID ELEMENT".
                var richText = typeElement.IsValid() ? DeclaredElementPresenter.Format(language, style, typeElement, EmptySubstitution.INSTANCE, out _) : new JetBrains.UI.RichText.RichText("INVALID ELEMENT");
                // The base types, inheritors, injections and references lists are all computed
                // inside the same read lock as the header fields.
                return new RdTypeInfo(fqn,
                    richText.ToModelRichText(),
                    typeElement.GetBaseTypes(popupDataProvider, iconHost),
                    typeElement.GetInheritors(popupDataProvider, iconHost),
                    typeElement.GetConstructorInjections(popupDataProvider, iconHost, store),
                    typeElement.GetReferences(popupDataProvider, iconHost, store),
                    typeElement.ShortName,
                    typeElement.GetClrName().FullName,
                    typeElement.Module.GetPersistentID(),
                    iconHost.Transform(iconImage));
            }
        }

        [NotNull]
        public static RdTypeUsagesInfo ToRdTypeUsagesInfo([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost)
        {
            return new RdTypeUsagesInfo(typeElement.GetUsages(popupDataProvider, iconHost));
        }

        public static RdTypeMemberInfo ToRdTypeMemberInfo([NotNull] this ITypeMember typeMember, [NotNull] IconHost iconHost, int useCount)
        {
            using (ReadLockCookie.Create())
            {
                var iconImage = typeMember.GetSolution().GetComponent<PsiIconManager>().GetImage(typeMember, KnownLanguage.ANY);

                // The style shows the short name with parameter types only, with no parameter
                // names, return type or type parameters, for example "Process(int, string)". The
                // caller supplies useCount, and it is sent unchanged.
                return new RdTypeMemberInfo(DeclaredElementPresenter.Format(PresentationUtil.GetPresentationLanguage(typeMember),  new DeclaredElementPresenterStyle
                {
                    ShowName = NameStyle.SHORT,
                    ShowParameterTypes = true,
                    ShowParameterNames =  false,
                    ShowType = TypeStyle.NONE,
                    ShowTypeParameters = TypeParameterStyle.NONE
                }, typeMember, out _).ToModelRichText(), typeMember.ShortName, iconHost.Transform(iconImage), useCount);
            }
        }

        /// <summary>
        /// A useCount of -1 is a sentinel that becomes null in the model, meaning no count is
        /// shown. Any other value, including 0, is sent as is.
        /// </summary>
        public static RdRelatedType ToRdRelatedTypeInfo([NotNull] this ITypeElement typeElement, [NotNull] IconHost iconHost, int useCount = -1)
        {
            using (ReadLockCookie.Create())
            {
                var iconImage = typeElement.GetSolution().GetComponent<PsiIconManager>().GetImage(typeElement, KnownLanguage.ANY);

                return new RdRelatedType(useCount == -1 ? null : useCount, typeElement.ShortName, typeElement.GetClrName().FullName, typeElement.Module.GetPersistentID(), iconHost.Transform(iconImage));
            }
        }

        private static List<RdRelatedType> GetBaseTypes([NotNull] this IDeclaredElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost)
        {
            // Records base types already accepted, so a type reached through several inheritance
            // paths (for example an interface implemented at two levels) is listed once.
            var allBaseTypes = new JetHashSet<ITypeElement>();
            return popupDataProvider.GetBaseTypes(typeElement,
                0,
                (element, i) =>
                {
                    var baseTypeElement = element as ITypeElement;
                    // The callback rejects an element it has already seen and rejects
                    // System.Object. Otherwise it records the element and returns true.
                    if (allBaseTypes.Contains(element))
                        return false;
                    if (TypeElementUtil.IsObjectClass(baseTypeElement))
                        return false;
                    allBaseTypes.Add(baseTypeElement);
                    return true;
                }).OfType<ITypeElement>().Select((baseType) => baseType.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        private static List<RdRelatedType> GetInheritors([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost)
        {
            // Only immediate inheritors are requested. Deeper descendants are not included, and no
            // use count is attached.
            return popupDataProvider.GetImmediateInheritors(typeElement).Select(baseType => baseType.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        private static List<RdRelatedType> GetConstructorInjections([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost, [NotNull] TypeElementsDependenciesStore store)
        {
            return popupDataProvider.GetConstructorInjections(typeElement, store).Select(constructorInjection => constructorInjection.ToRdRelatedTypeInfo(iconHost)).ToList();
        }

        private static List<RdRelatedType> GetReferences([NotNull] this ITypeElement typeElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost, [NotNull] TypeElementsDependenciesStore store)
        {
            // Each reference carries its usage count into the related-type entry, unlike base
            // types, inheritors and injections, which get no count.
            return popupDataProvider.GetReferences(typeElement, store).Select(reference => reference.TargetTypeElement.ToRdRelatedTypeInfo(iconHost, reference.Usages.Count)).ToList();
        }

        private static List<RdRelatedType> GetUsages([NotNull] this IDeclaredElement declaredElement, [NotNull] PopupDataProvider popupDataProvider, [NotNull] IconHost iconHost)
        {
            return popupDataProvider.GetUsages(declaredElement).Select((usage => usage.ToRdRelatedTypeInfo(iconHost))).ToList();
        }

        /// <summary>
        /// The checks run in order, and any dependency type other than the four named ones falls
        /// through to Injection.
        /// </summary>
        public static RdDependencyKind ToRdDependencyKind(this TypeElementsDependency relationType)
        {
            if (relationType.Type == TypeElementDependencyType.Aggregation)
                return RdDependencyKind.Aggregation;
            if (relationType.Type == TypeElementDependencyType.Usages)
                return RdDependencyKind.Usages;
            if (relationType.Type == TypeElementDependencyType.ReturnType)
                return RdDependencyKind.ReturnType;
            if (relationType.Type == TypeElementDependencyType.Inheritance)
                return RdDependencyKind.Inheritance;
            return RdDependencyKind.Injection;
        }

        /// <summary>
        /// Node types not listed here, including any added later, map to UNKNOWN instead of
        /// throwing.
        /// </summary>
        public static RdClrNodeKind ToRdNodeType(this TypeElementNodeType nodeType)
        {
            return nodeType switch
            {
                TypeElementNodeType.CLASS => RdClrNodeKind.CLASS,
                TypeElementNodeType.ENUM => RdClrNodeKind.ENUM,
                TypeElementNodeType.INTERFACE => RdClrNodeKind.INTERFACE,
                TypeElementNodeType.RECORD => RdClrNodeKind.RECORD,
                TypeElementNodeType.STRUCT => RdClrNodeKind.STRUCT,
                TypeElementNodeType.DELEGATE => RdClrNodeKind.DELEGATE,
                _ => RdClrNodeKind.UNKNOWN
            };
        }

        /// <summary>
        /// Project folder groups are reported as SOLUTION_FOLDER. Any node that is neither a
        /// project folder nor a namespace group is UNGROUPED.
        /// </summary>
        public static RdGroupingKind GetGroupingKind(this IDiagramGraphNode graphNode)
        {
            return graphNode switch
            {
                ProjectFolderGroupNode => RdGroupingKind.SOLUTION_FOLDER,
                NamespaceGroupNode => RdGroupingKind.NAMESPACE,
                _ => RdGroupingKind.UNGROUPED
            };
        }

        private static List<string> GetSubNodes(IDiagramGroupNode groupNode)
        {
            // Child types are identified by CLR full name, which is null when a node has no type
            // element.
            var typeElements = groupNode.NestedElements.OfType<TypeElementNode>().Select(node => node.TypeElement?.GetClrName().FullName);
            var projects = groupNode.NestedElements.OfType<ProjectFolderGroupNode>().Select(GetGroupNodeId);
            var namespaces = groupNode.NestedElements.OfType<NamespaceGroupNode>().Select(GetGroupNodeId);
            // The result lists types first, then project folder groups, then namespace groups.
            // Null names are dropped here, so type nodes without a type element disappear from the
            // sub-node list.
            return typeElements.Concat(projects).Concat(namespaces).Where((string fullName) => fullName != null).ToList();
        }

        /// <summary>
        /// Must produce the same "&lt;hash&gt;.&lt;name&gt;" string as ToRdClrGroupNode, or parent
        /// groups would list child ids that match no group node.
        /// </summary>
        private static string GetGroupNodeId([NotNull] IDiagramGroupNode groupNode)
        {
            return $"{groupNode.GetHashCode()}.{groupNode.Name}";
        }
    }
}
