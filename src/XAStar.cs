/*
 * Runs a best-first search over IXAStarNode graphs, where an IXAStar delegator decides which moves
 * are allowed, what each step costs and the heuristic. Both public searches reset shared fields
 * first, so calls must not overlap. The open set is held in a cost-sorted list and a node-keyed
 * map kept in step, and each reached node has one record in the total map. FindPath stops when the
 * destination is popped, and FindNodeListMovePossible drains the open set to collect every node
 * within the cost budget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using 	SortedNodeListKeyCost 		= System.Collections.Generic.SortedList<float, XAStarNode>;
using 	NodeListKeyINode 			= System.Collections.Generic.Dictionary<IXAStarNode, XAStarNode>;

public class XAStar : XSingletonMonoObject<XAStar>
{
	IXAStar 				delegator;
	IXAStarNode 			iNodeBegin;
	IXAStarNode				iNodeDestination;

	/// <summary>
	/// The open set is held twice: sorted by F to pick the next node, and keyed by node to test
	/// membership. Use the helpers so both stay matched.
	/// </summary>
	SortedNodeListKeyCost 	nodeListOpenedKeyCost;
	NodeListKeyINode		nodeListOpenedKeyINode;

	NodeListKeyINode		nodeDictionaryClosed;
	/// <summary>
	/// Holds one record per reached node, so a cheaper route updates the same record that parent
	/// links point to.
	/// </summary>
	NodeListKeyINode		nodeDictionaryTotal;

	// open node list
	void NodeListOpened_Reset()
	{ 
		nodeListOpenedKeyCost = new SortedNodeListKeyCost(new XComparerFloat()); 
		nodeListOpenedKeyINode = new NodeListKeyINode();
	}
		
	void NodeListOpened_Add(XAStarNode node) 
	{
		nodeListOpenedKeyCost.Add(node.Cost_F, node);
		nodeListOpenedKeyINode.Add(node.iNode, node);
	}
		
	XAStarNode NodeListOpened_GetBestNodeAndRemove()
	{
		// Takes the first entry in XComparerFloat's order of F values.
		XAStarNode retNode = nodeListOpenedKeyCost.Values[0];
		nodeListOpenedKeyCost.RemoveAt(0);

		nodeListOpenedKeyINode.Remove(retNode.iNode);

		return retNode;
	}
	
	void NodeListOpened_Remove(XAStarNode node)
	{
		nodeListOpenedKeyCost.RemoveAt(nodeListOpenedKeyCost.IndexOfValue(node));
		nodeListOpenedKeyINode.Remove(node.iNode);
	}

	bool NodeListOpened_Exists(IXAStarNode iNode) 
	{ 
		return nodeListOpenedKeyINode.ContainsKey(iNode);
	}
	
	int NodeListOpened_Count() 
	{ 
		return nodeListOpenedKeyINode.Count; 
	}


	// whole data
	void ResetDataDictionary()
	{
		NodeListOpened_Reset ();

		nodeDictionaryClosed = new NodeListKeyINode();
		nodeDictionaryTotal = new NodeListKeyINode();
	}


	public List<T> FindNodeListMovePossible<T>(IXAStar delegator, IXAStarNode iNodeBegin, int maxCost) where T : IXAStarNode
	{
		List<T> retList = new List<T> ();
		List<IXAStarNode> nodeList = FindNodeListMovePossible (delegator, iNodeBegin, maxCost);

		foreach (var n in nodeList) 
		{
			// Each node is cast to T, so a node of another type throws InvalidCastException.
			retList.Add ((T)n);
		}

		return retList;
	}
	
	public List<IXAStarNode> FindNodeListMovePossible(IXAStar delegator, IXAStarNode iNodeBegin, int maxCost) 
	{
		XAStarNode current = new XAStarNode();

		XAStarNode next;

		List<IXAStarNode> 			linkedNode;
		NodeListKeyINode			nodeMovePossibleDictionary = new NodeListKeyINode();

		float 				newCost_F, newCost_G, newCost_H;
		XAStarPath 			retPath = null;

		this.delegator = delegator;
		this.iNodeBegin = iNodeBegin;
		this.iNodeDestination = iNodeDestination;

		ResetDataDictionary();

		// 1) 출발 노드를 시작으로 다음 펼칠 노드들을 준비 한다.
		current.iNode = iNodeBegin;
		current.Cost_G = 0;
		// The start has no heuristic, so its F is 0. It enters the result only if reached again
		// with G below 0.
		current.Cost_F = current.Cost_G;
		current.parent = null;

		nodeDictionaryTotal.Add (current.iNode, current);
		NodeListOpened_Add (current);

		// 2) 다음 펼칠 노드가 있을 경우(최초에는 출발점이 있다)
		while (NodeListOpened_Count() > 0) 		
		{
			// 다음 펼칠 노드는 F 값이 가장 적은 것 부터 꺼낸다
			current = NodeListOpened_GetBestNodeAndRemove();
			linkedNode = current.iNode.LinkedNodeList();

			foreach(var n in linkedNode) 
			{
				if (!delegator.MovePossible (current.iNode, n))
					continue;

				// F = G + H
				newCost_G = current.Cost_G + delegator.Cost (current.iNode, n);
				newCost_H = delegator.HeuristicValue (current.iNode, n);
				newCost_F = newCost_G + newCost_H;

				// The budget check uses G only. With maxCost 3 and unit steps, nodes at G 1 to 3
				// are kept and a fourth step at G 4 is dropped.
				if (newCost_G > maxCost)
					continue;

				if (nodeDictionaryTotal.ContainsKey(n))		// 전체 목록에 데이터가 있고
				{
					next = nodeDictionaryTotal[n];

					// A known node is updated only on a strictly lower G, the cost the budget
					// counts, so equal-cost routes do not reopen it.
					if (newCost_G >= next.Cost_G)			// G 값이 더 좋지 않으면 
						continue;							// 분기를 끊는다.
				}
				else
				{
					next = new XAStarNode ();
					next.iNode = n;
					nodeDictionaryTotal.Add (n, next);
				}

				// 이동 가능 목록 데이터를 기록한다.
				// closed list 에 있으면 지워서 다시 Open 한다.

				next.Cost_G = newCost_G;
				next.Cost_F = newCost_F;
				next.parent = current;

				if (!nodeMovePossibleDictionary.ContainsKey(next.iNode))
				{
					nodeMovePossibleDictionary.Add(next.iNode, next);
				}

				// open list 에 없으면 넣는다.
				if (nodeDictionaryClosed.ContainsKey(n))
				{
					nodeDictionaryClosed.Remove(n);
				}

				if (!NodeListOpened_Exists(n))
				{
					NodeListOpened_Add (next);
				}
			}

			nodeDictionaryClosed.Add (current.iNode, current);
		}

		// Hands the result map to KeysToList to build the returned node list.
		return XDictionaryExtension.KeysToList<IXAStarNode, XAStarNode>(nodeMovePossibleDictionary);
	}


	public XAStarPath FindPath(IXAStar delegator, IXAStarNode iNodeBegin, IXAStarNode iNodeDestination, int maxCost) 
	{
		XAStarNode current = new XAStarNode();

		XAStarNode next;

		List<IXAStarNode> 			linkedNode;

		float 				newCost_F, newCost_G, costToDestination;

		XAStarPath 			retPath = null;

		this.delegator = delegator;
		this.iNodeBegin = iNodeBegin;
		this.iNodeDestination = iNodeDestination;

		ResetDataDictionary();

		// 1) 출발 노드를 시작으로 다음 펼칠 노드들을 준비 한다.
		current.iNode = iNodeBegin;
		current.Cost_G = 0;
		// G is 0, so the start's F is just the estimate to the destination.
		current.Cost_F = current.Cost_G + delegator.HeuristicValue (iNodeBegin, iNodeDestination);
		current.parent = null;

		nodeDictionaryTotal.Add (current.iNode, current);
		NodeListOpened_Add (current);

		// 2) 다음 펼칠 노드가 있을 경우(최초에는 출발점이 있다)
		while (NodeListOpened_Count() > 0) 		
		{
			// 다음 펼칠 노드는 F 값이 가장 적은 것 부터 꺼낸다
			current = NodeListOpened_GetBestNodeAndRemove();

			// 도착 지점 도착 했을경우 경로 전부 반환 한다.
			if (current.iNode == this.iNodeDestination)
			{
				// The path is built from the destination record, whose parent links lead back to
				// the start.
				retPath = new XAStarPath (current);
				break;
			}

			linkedNode = current.iNode.LinkedNodeList();

			// 이제 도착지점 도착 전이므로 새로 분기되는 경로들을 찾는다.
			foreach(var n in linkedNode) 
			{
				if (!delegator.MovePossible (current.iNode, n))
					continue;

				// F = G + H
				newCost_G = current.Cost_G + delegator.Cost (current.iNode, n);
				costToDestination = delegator.HeuristicValue (n, this.iNodeDestination);
				newCost_F = newCost_G + costToDestination;

				// A maxCost of zero or below turns the budget off here.
				if (maxCost > 0 && newCost_G > maxCost)
					continue;

				if (nodeDictionaryTotal.ContainsKey(n))		// 전체 목록에 데이터가 있고
				{
					next = nodeDictionaryTotal[n];

					if (newCost_F >= next.Cost_F)			// F 값이 더 좋지 않으면 
						continue;							// 분기를 끊는다.
				}
				else
				{
					next = new XAStarNode ();
					next.iNode = n;
					nodeDictionaryTotal.Add (n, next);
				}

				// open list 에 있으면 새 F 값으로 다시 넣는다.
				if (NodeListOpened_Exists(n))
				{
					NodeListOpened_Remove(next);
				}

				next.Cost_G = newCost_G;
				next.Cost_F = newCost_F;
				next.parent = current;

				// closed list 에 있으면 지워서 다시 Open 한다.
				if (nodeDictionaryClosed.ContainsKey(n))
				{
					nodeDictionaryClosed.Remove(n);
				}

				NodeListOpened_Add (next);
			}

			// 방금 작업 마친 Node 를 Closed List 에 넣는다.
			nodeDictionaryClosed.Add (current.iNode, current);
		}

		// Null when the open set empties before the destination is popped.
		return retPath;
	}
}
