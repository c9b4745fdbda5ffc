using System.Collections.Generic;

namespace OrmTest
{
	/// <summary>
	/// A node of the upload tree whose progress TreeProcessingUtilities weighs.
	/// </summary>
	public interface IProcessableTreeNode
	{
		IEnumerable<IProcessableTreeNode> Children { get; }
		long ProcessingWeight { get; }
		ProcessingNodeState State { get; }
		long WeightProcessed { get; }
	}
}
