/*
 * Turns a call tree into compact text. A LEGEND maps small integer ids to "[SYS|USR] <Fqn>"
 * labels, and a STACKS section prints each kept node as a semicolon-separated path of those ids
 * with payloads and a percentage. Format normalizes the merge mode and picks one of two walkers.
 * The "none" walker emits every node that passes the thresholds and keys legend entries by node
 * id. The merged walker collapses same-Fuid chains and zero-own-payload pass-through nodes, and
 * keys the legend by label only. Both walkers traverse iteratively in pre-order, filter children
 * with PassesThresholds and stop at maxNodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters
{
    public static class CompactTreeFormatter
    {
        // The output is a LEGEND mapping Id → "[SYS|USR] Fqn", and a STACKS section listing paths by Id.

        public static string Format(ITreeNode root, double minOwnTimePercent, double minTotalTimePercent,
            int? maxNodes, string mergeMode = "all")
        {
            // Blank or unrecognized modes fall back to "all", so only "none" selects the unmerged
            // walker.
            string normalizedMergeMode = NormalizeMergeMode(mergeMode);
            // The root's total payload is the denominator for the total-percentage test in
            // PassesThresholds.
            long rootTotalPayload = root.TotalPayload;

            if (normalizedMergeMode == "none")
            {
                return FormatNone(root, minOwnTimePercent, minTotalTimePercent, rootTotalPayload, maxNodes);
            }

            return FormatMerged(root, minOwnTimePercent, minTotalTimePercent, rootTotalPayload, maxNodes,
                normalizedMergeMode);
        }

        /// <summary>
        /// Matching is case-insensitive: "None" or "SYSTEM" map to the lowercase names compared
        /// elsewhere, and null, whitespace or anything else becomes "all".
        /// </summary>
        private static string NormalizeMergeMode(string mergeMode)
        {
            if (string.IsNullOrWhiteSpace(mergeMode))
                return "all";
            if (string.Equals(mergeMode, "none", StringComparison.OrdinalIgnoreCase))
                return "none";
            if (string.Equals(mergeMode, "system", StringComparison.OrdinalIgnoreCase))
                return "system";
            return "all";
        }

        private static string FormatNone(ITreeNode root, double minOwnTimePercent, double minTotalTimePercent,
            long rootTotalPayload, int? maxNodes)
        {
            // Keyed by the full legend label, including the node id; values are assigned 0, 1, 2…
            // in first-seen order.
            var legend = new Dictionary<string, int>();
            var stacks = new List<string>();
            int nodeCount = 0;

            CollectStacksNone(root, minOwnTimePercent, minTotalTimePercent, rootTotalPayload, maxNodes, Array.Empty<int>(), legend, stacks, ref nodeCount);

            var sb = new StringBuilder();
            // The header units come from the root; each stack line uses its own node's units.
            string unitsLabel = root.PayloadUnits == PayloadUnits.Bytes ? "bytes" : "ms";

            sb.AppendLine("LEGEND");

            // FORMAT:
            sb.AppendLine("#Format: <StackId>: [SYS|USR] [<NodeId>] <Fqn>");

            // Dictionary enumeration order is not guaranteed, so the entries are sorted by id to
            // print the legend as 0..n-1.
            var sortedLegend = new KeyValuePair<string, int>[legend.Count];
            int idx = 0;
            foreach (var kvp in legend)
            {
                sortedLegend[idx++] = kvp;
            }

            Array.Sort(sortedLegend, (a, b) => a.Value.CompareTo(b.Value));
            foreach (var kvp in sortedLegend)
            {
                sb.AppendLine(kvp.Value + ": " + kvp.Key);
            }

            sb.AppendLine();
            sb.AppendLine("STACKS");

            // FORMAT:
            sb.AppendLine("#Format: <Path> (<OwnPayload> " + unitsLabel + "; <TotalPayload> " + unitsLabel +
                          "; <Percentage>%)");

            // Stacks are pre-built strings.
            foreach (var stack in stacks)
            {
                sb.AppendLine(stack);
            }

            return sb.ToString();
        }

        /// <summary>
        /// The root is not threshold-checked; only children are filtered, and a rejected child
        /// drops its whole subtree. Each node gets a fresh copy of its parent's id path, so
        /// siblings never share a mutable array.
        /// </summary>
        private static void CollectStacksNone(ITreeNode rootNode, double minOwnTimePercent,
            double minTotalTimePercent, long rootTotalPayload, int? maxNodes, int[] rootParentPath,
            Dictionary<string, int> legend, List<string> stacks, ref int nodeCount)
        {
            // Iterative pre-order DFS; the node cap is checked before each node is processed.
            var stack = new Stack<(ITreeNode Node, int[] ParentPath)>();
            stack.Push((rootNode, rootParentPath));

            while (stack.Count > 0)
            {
                // A maxNodes of 0 yields no stacks at all; null means no limit.
                if (maxNodes.HasValue && nodeCount >= maxNodes.Value)
                    return;

                var (node, parentPath) = stack.Pop();

                int legendId = GetOrAddLegendEntryNone(legend, node);

                // Example: a root with legend id 0, a child with id 3 and a grandchild with id 5
                // give the path "0;3;5".
                int[] path = new int[parentPath.Length + 1];
                Array.Copy(parentPath, path, parentPath.Length);
                path[parentPath.Length] = legendId;

                nodeCount++;

                string ownPayloadStr = FormatPayload(node.OwnPayload, node.PayloadUnits);
                string totalPayloadStr = FormatPayload(node.TotalPayload, node.PayloadUnits);
                string unitsStr = node.PayloadUnits == PayloadUnits.Bytes ? "bytes" : "ms";
                string pathStr = string.Join(";", path);

                // Example: a time node with OwnPayload 1,500,000 and TotalPayload 12,000,000 under
                // path 0;3 prints "0;3 (1.5 ms; 12.0 ms; <Percentage>%)".
                stacks.Add(pathStr + " (" + ownPayloadStr + " " + unitsStr + "; " + totalPayloadStr + " " +
                           unitsStr + "; " + node.Percentage.ToString() + "%)");

                if (node.HasChildren && node.Children != null)
                {
                    // Push children in reverse order so they are processed in the original (left-to-right)
                    // order.
                    for (int i = node.Children.Count - 1; i >= 0; i--)
                    {
                        var child = node.Children[i];
                        if (PassesThresholds(child, minOwnTimePercent, minTotalTimePercent, rootTotalPayload))
                            stack.Push((child, path));
                    }
                }
            }
        }

        /// <summary>
        /// The label includes node.Id, so two nodes share a legend id only when their id, SYS/USR
        /// flag and formatted name all match. A new id equals the current count, so ids run 0, 1,
        /// 2… without gaps.
        /// </summary>
        private static int GetOrAddLegendEntryNone(Dictionary<string, int> legend, ITreeNode node)
        {
            string fqnStr = FormatFqn(node.Fqn);
            string sysUser = node.IsSystem ? "SYS" : "USR";

            var id = node.Id;
            string legendKey = "[" + sysUser + "] [" + id.ToString() + "] " + fqnStr;

            if (legend.TryGetValue(legendKey, out int existingId))
                return existingId;

            int newId = legend.Count;
            legend[legendKey] = newId;
            return newId;
        }

        private static string FormatMerged(ITreeNode root, double minOwnTimePercent, double minTotalTimePercent,
            long rootTotalPayload, int? maxNodes, string mergeMode)
        {
            // legendByKey maps each key to its id, and legendDisplay holds the printed label at
            // index = id, so the two must grow together.
            var legendByKey = new Dictionary<string, int>();
            var legendDisplay = new List<string>();
            var stacks = new List<string>();
            int nodeCount = 0;

            CollectStacksMerged(root, minOwnTimePercent, minTotalTimePercent, rootTotalPayload, maxNodes, Array.Empty<int>(),
                legendByKey, legendDisplay, stacks, ref nodeCount, mergeMode, isRoot: true);

            var sb = new StringBuilder();
            string unitsLabel = root.PayloadUnits == PayloadUnits.Bytes ? "bytes" : "ms";

            sb.AppendLine("LEGEND");

            // FORMAT:
            sb.AppendLine("#Format: <Id>: [SYS|USR] <Fqn>");

            // Display order = insertion order into legendDisplay, which
            // exactly matches the Id assigned by GetOrAddLegendEntryMerged()
            for (int i = 0; i < legendDisplay.Count; i++)
            {
                sb.AppendLine(i.ToString() + ": " + legendDisplay[i]);
            }

            sb.AppendLine();
            sb.AppendLine("STACKS");

            // FORMAT:
            sb.AppendLine("#Format: <Path> @<NodeId> (<OwnPayload> " + unitsLabel + "; <TotalPayload> " +
                          unitsLabel + "; <Percentage>%)");

            // Each stack entry is already fully formatted (path ids, @nodeId, payloads, percentage).
            foreach (string stack in stacks)
            {
                sb.AppendLine(stack);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Works like CollectStacksNone, but for non-root nodes in a merging mode it first jumps to
        /// the end of a same-Fuid chain, then may collapse a pass-through node. A merged chain
        /// takes only one path slot. A collapsed pass-through node still adds its id to the path
        /// its child inherits, but gets no line of its own.
        /// </summary>
        private static void CollectStacksMerged(ITreeNode rootNode, double minOwnTimePercent,
            double minTotalTimePercent, long rootTotalPayload, int? maxNodes, int[] rootParentPath,
            Dictionary<string, int> legendByKey, List<string> legendDisplay, List<string> stacks,
            ref int nodeCount, string mergeMode, bool isRoot)
        {
            var stack = new Stack<(ITreeNode Node, int[] ParentPath, bool IsRoot)>();
            stack.Push((rootNode, rootParentPath, isRoot));

            while (stack.Count > 0)
            {
                if (maxNodes.HasValue && nodeCount >= maxNodes.Value)
                    return;

                var (node, parentPath, nodeIsRoot) = stack.Pop();

                var stackNode = node;
                // The root is never merged or collapsed, so its line comes first unless maxNodes
                // is 0. Example: in a merging mode, a chain A→A→A→B with the same Fuid for the A
                // nodes, each A having one kept child, is replaced by the third A, whose payloads
                // and @id are printed.
                if (!nodeIsRoot && ShouldMergeSameFuid(mergeMode, node))
                {
                    stackNode = SkipSameFuidChain(node, minOwnTimePercent, minTotalTimePercent, rootTotalPayload,
                        mergeMode);
                }

                // The legend id comes from stackNode, the last node of the chain, not from the
                // node that was popped.
                int legendId = GetOrAddLegendEntryMerged(legendByKey, legendDisplay, stackNode);

                int[] path = new int[parentPath.Length + 1];
                Array.Copy(parentPath, path, parentPath.Length);
                path[parentPath.Length] = legendId;

                var filteredChildren = GetFilteredChildren(stackNode, minOwnTimePercent, minTotalTimePercent,
                    rootTotalPayload);

                // Pass-through collapse: when the (possibly merged) node has no own payload and exactly one filtered child,
                // skip emitting this node entirely and continue with the child.
                if (!nodeIsRoot && stackNode.OwnPayload == 0 && filteredChildren.Count == 1 &&
                    ShouldCollapsePassThrough(mergeMode, stackNode))
                {
                    // A collapsed node counts toward maxNodes even though it prints nothing.
                    // Example: a zero-own wrapper with legend id 4 and a single child with id 7
                    // yields a child line whose path ends ";4;7".
                    nodeCount++;
                    stack.Push((filteredChildren[0], path, false));
                    continue;
                }

                nodeCount++;

                string ownPayloadStr = FormatPayload(stackNode.OwnPayload, stackNode.PayloadUnits);
                string totalPayloadStr = FormatPayload(stackNode.TotalPayload, stackNode.PayloadUnits);
                string unitsStr = stackNode.PayloadUnits == PayloadUnits.Bytes ? "bytes" : "ms";
                string pathStr = string.Join(";", path);

                // "@" adds the node's own Id, since in this mode a legend id can be shared by many
                // nodes with the same label.
                stacks.Add(pathStr + " @" + stackNode.Id.ToString() + " (" + ownPayloadStr + " " +
                           unitsStr + "; " + totalPayloadStr + " " + unitsStr + "; " +
                           stackNode.Percentage.ToString() + "%)");

                if (filteredChildren.Count > 0)
                {
                    for (int i = filteredChildren.Count - 1; i >= 0; i--)
                    {
                        stack.Push((filteredChildren[i], path, false));
                    }
                }
            }
        }

        /// <summary>
        /// In "all" mode every non-root node may merge; in "system" mode only system nodes may.
        /// </summary>
        private static bool ShouldMergeSameFuid(string mergeMode, ITreeNode node)
        {
            return mergeMode == "all" || (mergeMode == "system" && node.IsSystem);
        }

        /// <summary>
        /// Same rule as ShouldMergeSameFuid, applied to the node after merging.
        /// </summary>
        private static bool ShouldCollapsePassThrough(string mergeMode, ITreeNode node)
        {
            return mergeMode == "all" || (mergeMode == "system" && node.IsSystem);
        }

        /// <summary>
        /// Walks down while the current node has exactly one child passing the thresholds, that
        /// child has the same Fuid and, in "system" mode, the child is a system node. It returns
        /// the last node reached, which may be node itself. A branch, a leaf or a Fuid change ends
        /// the walk.
        /// </summary>
        private static ITreeNode SkipSameFuidChain(ITreeNode node, double minOwnTimePercent,
            double minTotalTimePercent, long rootTotalPayload, string mergeMode)
        {
            var current = node;
            while (true)
            {
                var filteredChildren = GetFilteredChildren(current, minOwnTimePercent, minTotalTimePercent, rootTotalPayload);
                if (filteredChildren.Count != 1)
                    break;

                var onlyChild = filteredChildren[0];
                if (onlyChild.Fuid != current.Fuid)
                    break;

                if (mergeMode == "system" && !onlyChild.IsSystem)
                    break;

                current = onlyChild;
            }

            return current;
        }

        /// <summary>
        /// Returns a new list in the original child order, keeping only children that pass both
        /// thresholds; a node without children yields an empty list.
        /// </summary>
        private static List<ITreeNode> GetFilteredChildren(ITreeNode node, double minOwnTimePercent,
            double minTotalTimePercent, long rootTotalPayload)
        {
            if (!node.HasChildren || node.Children == null)
                return new List<ITreeNode>();

            var result = new List<ITreeNode>();
            foreach (var c in node.Children)
            {
                if (PassesThresholds(c, minOwnTimePercent, minTotalTimePercent, rootTotalPayload))
                    result.Add(c);
            }

            return result;
        }

        /// <summary>
        /// Runs two tests. First node.Percentage is compared with minOwnTimePercent. Then, only
        /// when both minTotalTimePercent and the root total are positive, TotalPayload is taken as
        /// a share of the root total. Example: with a root of 200 ms, a node totalling 3 ms is 1.5%
        /// and fails a 2% minimum.
        /// </summary>
        private static bool PassesThresholds(ITreeNode node, double minOwnTimePercent,
            double minTotalTimePercent, long rootTotalPayload)
        {
            if (node.Percentage < minOwnTimePercent)
                return false;

            if (minTotalTimePercent > 0 && rootTotalPayload > 0)
            {
                double totalPercentage = (node.TotalPayload * 100.0) / rootTotalPayload;
                if (totalPercentage < minTotalTimePercent)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the unmerged legend, this key omits the node id, so every node with the same
        /// SYS/USR flag and formatted name shares one id. The display label is added only for a new
        /// key, which keeps legendDisplay indices equal to the ids.
        /// </summary>
        private static int GetOrAddLegendEntryMerged(Dictionary<string, int> legendByKey, List<string> legendDisplay,
            ITreeNode node)
        {
            string fqnStr = FormatFqn(node.Fqn);
            string sysUser = node.IsSystem ? "SYS" : "USR";

            string legendKey = sysUser + "|" + fqnStr;

            if (legendByKey.TryGetValue(legendKey, out int existingId))
                return existingId;

            int newId = legendByKey.Count;
            legendByKey[legendKey] = newId;
            legendDisplay.Add("[" + sysUser + "] " + fqnStr);

            return newId;
        }

        private static string FormatFqn(MethodFqn fqn)
        {
            // The synthetic root and the "All Calls" namespace are both shown as "All Calls".
            if (fqn.Equals(MethodFqn.SyntheticRoot))
                return "All Calls";

            if (fqn.Namespace == "All Calls")
                return "All Calls";

            // FullName exposes the .Net Method fqn
            return fqn.FullName;
        }

        /// <summary>
        /// Bytes print as the raw integer. Otherwise the payload is divided by one million and
        /// printed with one decimal, e.g. 2,345,678 gives "2.3".
        /// </summary>
        private static string FormatPayload(long payload, PayloadUnits units)
        {
            if (units == PayloadUnits.Bytes) return payload.ToString(CultureInfo.InvariantCulture);
            return (payload / 1_000_000.0).ToString("F1", CultureInfo.InvariantCulture);
        }
    }
}
