/*
 * Computes a weighted completion percentage over a tree of processable nodes by summing node
 * weights recursively. A small event-args type carries a target child node and a cancel flag.
 */
namespace OrmTest
{
    using System;
    using System.Collections.Generic;

    public class ChildProcessingEventArgs : EventArgs
    {
        public IProcessableTreeNode TargetChildNode { get; set; }
        public bool Cancel { get; set; }
    }

    public static class TreeProcessingUtilities
    {
        /// <summary>
        /// Worked example: a Processed root of weight 10 with a Processing child of weight 30 (15
        /// done) and a Skip child of weight 60 gives a total of 40 and 25 processed, so the result
        /// is 62.5.
        /// </summary>
        public static float GetProcessingPercents(IProcessableTreeNode node)
        {
            long totalWeight = 0;
            long processedWeight = 0;
            GetProcessingWeightSums(node, ref totalWeight, ref processedWeight);

            // An empty or fully skipped tree has zero total weight, so the result is 0 instead of
            // a division by zero.
            if (totalWeight == 0)
                return 0f;
            return ((float)processedWeight / totalWeight) * 100;
        }

        private static void GetProcessingWeightSums(IProcessableTreeNode node, ref long totalWeight, ref long processedWeight)
        {
            // A skipped node returns before its children are visited, so its whole subtree is left
            // out of both sums.
            if (node.State == ProcessingNodeState.Skip)
                return;

            totalWeight += node.ProcessingWeight;
            switch (node.State)
            {
                case ProcessingNodeState.Processed:
                    processedWeight += node.ProcessingWeight;
                    break;
                case ProcessingNodeState.Processing:
                    // Partial progress counts through WeightProcessed, while ProcessingWeight
                    // still goes into the total.
                    processedWeight += node.WeightProcessed;
                    break;
                // None and Failed nodes add only to the total, so failed work lowers the
                // percentage.
                case ProcessingNodeState.None:
                    break;
                case ProcessingNodeState.Failed:
                    break;
                default:
                    break;
            }
            IEnumerable<IProcessableTreeNode>? children = node.Children;
            if (children != null)
                foreach (IProcessableTreeNode child in children)
                    GetProcessingWeightSums(child, ref totalWeight, ref processedWeight);
        }
    }
}
