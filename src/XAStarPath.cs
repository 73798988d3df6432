/*
 * Builds a route from the search record that reached the destination by following parent links
 * until it finds a record with no parent. The route is kept as a list of graph nodes, and cost
 * holds the destination's G.
 */
using System.Collections.Generic;

public class XAStarPath {
    public		List<IXAStarNode>	iNodeList {get; private set;}

	public		float				cost;

	public		XAStarPath(XAStarNode nodeDestination) {
					XAStarNode	node = nodeDestination;
					cost = nodeDestination.Cost_G;

					iNodeList = new List<IXAStarNode>();
					
					do {
						iNodeList.AddAtBeginPosition(node.iNode);
						node = node.parent;
					} while(node != null);
				}

	public int 				NodeCount() {
								return iNodeList.Count;
							}

	public IXAStarNode 		Node(int nodeIndex) {
								return iNodeList[nodeIndex];
							}

	public List<T>			GetPathList<T>() where T : IXAStarNode {
								List<T>	nodeList = new List<T>();

								foreach(IXAStarNode iNode in iNodeList) {
									// Each node is cast to T, so a node of any other type throws
									// InvalidCastException.
									nodeList.Add((T)iNode);
								}

								return nodeList;
							}
}
