/*
 * Runs A*-style graph searches as coroutines on a singleton and hands the results back through an
 * IXAStarCoroutine delegate. FindPath and FindNodeListMovePossible pack their arguments into an
 * object array and start a coroutine that unpacks them. Each coroutine seeds the open set with the
 * start node, then keeps expanding the open node that comes first by F cost. For each link it asks
 * the delegate whether the move is possible, what it costs and what its heuristic value is. Both
 * searches share this instance's delegate and its open, closed and total collections, and each
 * search replaces those collections when it starts. The work is spread over frames by a time
 * budget per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class XAStarCoroutine : XSingletonMonoObject<XAStarCoroutine> {
	/// <summary>
	/// Holds the delegate of whichever search started last. The loop asks it about walkability,
	/// step cost and heuristic, and calls it once when the search ends.
	/// </summary>
	private IXAStarCoroutine	delegator;

	private IXAStarNode			iNodeBegin;
	private IXAStarNode			iNodeDestination;

	/// <summary>
	/// The open set is kept in two collections that must stay in step. This one is ordered by F
	/// through XComparerFloat, so its first entry is expanded next; nodeListOpenedKeyINode serves
	/// lookups and the count. Every add and remove goes through the NodeListOpened_ methods so the
	/// two always match.
	/// </summary>
	private SortedList<float, XAStarNode>	nodeListOpenedKeyCost;
	private Dictionary<IXAStarNode, XAStarNode>	nodeListOpenedKeyINode;
	/// <summary>
	/// Holds nodes that have already been expanded. A node is taken out again when a cheaper route
	/// to it is found.
	/// </summary>
	private Dictionary<IXAStarNode, XAStarNode>	nodeDictionaryClosed;
	/// <summary>
	/// Holds every node the search has made a record for, whether open or closed. Each graph node
	/// maps to one XAStarNode, and its costs and parent are updated in place.
	/// </summary>
	private Dictionary<IXAStarNode, XAStarNode>	nodeDictionaryTotal;

	public					XAStarCoroutine() {}

	private void 			NodeListOpened_Reset() {
								nodeListOpenedKeyCost = new SortedList<float, XAStarNode>(new XComparerFloat());
								nodeListOpenedKeyINode = new Dictionary<IXAStarNode, XAStarNode>();
							}

	private void 			NodeListOpened_Add(XAStarNode node) {
								nodeListOpenedKeyCost.Add(node.Cost_F, node);
								nodeListOpenedKeyINode.Add(node.iNode, node);
							}

	/// <summary>
	/// Takes the first entry in the comparer's cost order and drops it from both open collections.
	/// Callers only use it while the count is above zero, since Values[0] needs at least one entry.
	/// </summary>
	private XAStarNode 		NodeListOpened_GetBestNodeAndRemove() {
								XAStarNode	node = nodeListOpenedKeyCost.Values[0];

								nodeListOpenedKeyCost.RemoveAt(0);
								nodeListOpenedKeyINode.Remove(node.iNode);

								return node;
							}

	/// <summary>
	/// Finds the entry by scanning for the node record itself, not by its F key, then removes it
	/// from both collections.
	/// </summary>
	private void 			NodeListOpened_Remove(XAStarNode node) {
								nodeListOpenedKeyCost.RemoveAt(nodeListOpenedKeyCost.IndexOfValue(node));
								nodeListOpenedKeyINode.Remove(node.iNode);
							}

	private bool 			NodeListOpened_Exists(IXAStarNode iNode) {
								return nodeListOpenedKeyINode.ContainsKey(iNode);
							}

	private int 			NodeListOpened_Count() {
								return nodeListOpenedKeyINode.Count;
							}

	/// <summary>
	/// Replaces all four collections with new empty ones, so nothing from an earlier search carries
	/// over.
	/// </summary>
	private void			ResetDataDictionary() {
								NodeListOpened_Reset();

								nodeDictionaryClosed = new Dictionary<IXAStarNode, XAStarNode>();
								nodeDictionaryTotal = new Dictionary<IXAStarNode, XAStarNode>();
							}

	/// <summary>
	/// Starts a search for every node reachable from iNodeBegin whose accumulated cost G stays
	/// within maxCost. The result arrives later through FindNodeListMovePossibleFinished, not as a
	/// return value.
	/// </summary>
	public void				FindNodeListMovePossible(IXAStarCoroutine delegator, IXAStarNode iNodeBegin, float maxSearchTimePerFrame, int maxCost) {
								StartCoroutine(FindNodeListMovePossibleCoroutine(new object[4]{delegator, iNodeBegin, maxSearchTimePerFrame, maxCost}));
							}

	private System.Collections.IEnumerator	
			 				FindNodeListMovePossibleCoroutine(params object[] parameters) {
								// Unpacks the array in the order FindNodeListMovePossible built
								// it. The float and int casts unbox the values, so their types
								// must match exactly.
								IXAStarCoroutine			delegator = (IXAStarCoroutine)parameters[0];
								IXAStarNode					iNodeBegin = (IXAStarNode)parameters[1];
								float						maxSearchTimePerFrame = (float)parameters[2];
								int 						maxCost = (int)parameters[3];

								XAStarNode					nodeBest = new XAStarNode();
								Dictionary<IXAStarNode, XAStarNode>	nodeDictionaryMovePossible = new Dictionary<IXAStarNode, XAStarNode>();
								float 						searchBeginTime = Time.realtimeSinceStartup;

								this.delegator = delegator;
								this.iNodeBegin = iNodeBegin;

								ResetDataDictionary();

								nodeBest.iNode = iNodeBegin;
								nodeBest.Cost_G = 0;
								nodeBest.Cost_F = 0;
								nodeBest.parent = null;
								
								// Add to total and opened list
								nodeDictionaryTotal.Add(nodeBest.iNode, nodeBest);
								NodeListOpened_Add(nodeBest);
								
								// Search possible node
								while(NodeListOpened_Count() > 0) {
									// Time over
									if(Time.realtimeSinceStartup - searchBeginTime >= maxSearchTimePerFrame) {
										// The budget is checked before each expansion, so a single
										// expansion can run past it. Once the elapsed time reaches
										// maxSearchTimePerFrame, the coroutine waits one frame and
										// restarts the clock. Example: with a 0.005 s budget and
										// 0.006 s of work done, it yields and measures a fresh
										// 0.005 s in the next frame.
										yield return null;
										searchBeginTime = Time.realtimeSinceStartup;
									}

									// Select Best Node (Best completed cost)
									nodeBest = this.NodeListOpened_GetBestNodeAndRemove();
									
									// Get next path list
									List<IXAStarNode>	iNodeList = nodeBest.iNode.LinkedNodeList();
									
									// Analyze Next node
									foreach(IXAStarNode iNodeLinked in iNodeList) {
										// Can't path
										if(this.delegator.MovePossible(nodeBest.iNode, iNodeLinked) == false) {
											// Links the delegate rejects are never scored and
											// never enter any collection.
											continue;
										}

										// Get cost
										float	newCostG = nodeBest.Cost_G + this.delegator.Cost(nodeBest.iNode, iNodeLinked);
										// This search has no destination, so the heuristic is
										// taken between the expanded node and the link. F only
										// decides the order of the open set.
										float	newCostH = this.delegator.HeuristicValue(nodeBest.iNode, iNodeLinked);
										float	newCostF = newCostG + newCostH;
										
										// There is no "maxCost > 0" guard here, unlike in
										// FindPathCoroutine, so maxCost always caps G. Example:
										// expanded G 4 plus step cost 2 gives G 6; with maxCost 5
										// the link is skipped.
										if(newCostG > maxCost) {
											continue;
										}
										
										XAStarNode	nodeLinked;

										// Exists in list
										if(nodeDictionaryTotal.ContainsKey(iNodeLinked)) {
											// A node already seen is only revisited when the new G
											// is strictly lower, so an equal G keeps the first
											// parent. The start node sits here with G 0, so with
											// non-negative step costs it never enters the result.
											nodeLinked = nodeDictionaryTotal[iNodeLinked];

											// Cost so far is not lower
											if(newCostG >= nodeLinked.Cost_G) {
												continue;
											}
										}
										// Not found in list
										else {
											nodeLinked = new XAStarNode();
											nodeLinked.iNode = iNodeLinked;

											// Add to total list
											nodeDictionaryTotal.Add(iNodeLinked, nodeLinked);
										}

										nodeLinked.Cost_G = newCostG;
										nodeLinked.Cost_F = newCostF;
										nodeLinked.parent = nodeBest;

										// Add to move possible list
										if(nodeDictionaryMovePossible.ContainsKey(nodeLinked.iNode) == false) {
											nodeDictionaryMovePossible.Add(nodeLinked.iNode, nodeLinked);
										}
										
										// Remove from closed list
										if(nodeDictionaryClosed.ContainsKey(iNodeLinked)) {
											// Reopening a closed node lets its cheaper G spread to
											// its neighbours again.
											nodeDictionaryClosed.Remove(iNodeLinked);
										}
										
										// Add to opend list
										if(NodeListOpened_Exists(iNodeLinked) == false) {
											// A node that is already open stays where it is and is
											// not added again.
											NodeListOpened_Add(nodeLinked);
										}
									}
									
									// Add to closed list
									nodeDictionaryClosed.Add(nodeBest.iNode, nodeBest);
								}
								
								// Runs once the open set is empty. The delegate receives the
								// reached graph nodes, taken from the dictionary's keys.
								this.delegator.FindNodeListMovePossibleFinished(nodeDictionaryMovePossible.KeysToList());

								yield return null;
							}

	/// <summary>
	/// Searches for a path with no cost limit, because -1 fails the "maxCost &gt; 0" test in the
	/// loop.
	/// </summary>
	public void				FindPath(IXAStarCoroutine delegator, IXAStarNode iNodeBegin, IXAStarNode iNodeDestination, float maxSearchTimePerFrame) {
								FindPath(delegator, iNodeBegin, iNodeDestination, maxSearchTimePerFrame, -1);
							}

	public void				FindPath(IXAStarCoroutine delegator, IXAStarNode iNodeBegin, IXAStarNode iNodeDestination, float maxSearchTimePerFrame, int maxCost) {
								// Starts the search. The path arrives later through
								// FindPathFinished, and it is null if the destination is never
								// reached.
								StartCoroutine(FindPathCoroutine(new object[5]{delegator, iNodeBegin, iNodeDestination, maxSearchTimePerFrame, maxCost}));
							}

	private System.Collections.IEnumerator	
			 				FindPathCoroutine(params object[] parameters) {
								IXAStarCoroutine			delegator = (IXAStarCoroutine)parameters[0];
								IXAStarNode					iNodeBegin = (IXAStarNode)parameters[1];
								IXAStarNode					iNodeDestination = (IXAStarNode)parameters[2];
								float						maxSearchTimePerFrame = (float)parameters[3];
								int 						maxCost = (int)parameters[4];

								XAStarNode					nodeBest = new XAStarNode();
								XAStarPath					path = null;
								float 						searchBeginTime = Time.realtimeSinceStartup;

								this.delegator = delegator;
								this.iNodeBegin = iNodeBegin;
								this.iNodeDestination = iNodeDestination;

								ResetDataDictionary();

								nodeBest.iNode = iNodeBegin;
								nodeBest.Cost_G = 0;
								// The start node's F is just the heuristic to the destination,
								// because its G is 0.
								nodeBest.Cost_F = nodeBest.Cost_G + delegator.HeuristicValue(iNodeBegin, iNodeDestination);
								nodeBest.parent = null;
								
								// Add to total and opened list
								nodeDictionaryTotal.Add(nodeBest.iNode, nodeBest);
								NodeListOpened_Add(nodeBest);
								
								// Search possible node
								while(NodeListOpened_Count() > 0) {
									// Time over
									if(Time.realtimeSinceStartup - searchBeginTime >= maxSearchTimePerFrame) {
										// Uses the same frame budget as the other search, and also
										// logs each time the budget runs out.
										Debug.Log("Timeover");
										yield return null;
										searchBeginTime = Time.realtimeSinceStartup;
									}

									// Select Best Node (Best completed cost)
									nodeBest = this.NodeListOpened_GetBestNodeAndRemove();

									// Find path
									if(nodeBest.iNode == this.iNodeDestination) {
										// The search stops when the destination comes off the open
										// set, not when it is first reached, so a cheaper route
										// found in the meantime still wins. The == here compares
										// object references. XAStarPath then walks the parent
										// links back to the start.
										path = new XAStarPath(nodeBest);
										break;
									}

									// Get next path list
									List<IXAStarNode>	iNodeList = nodeBest.iNode.LinkedNodeList();
									
									// Analyze Next node
									foreach(IXAStarNode iNodeLinked in iNodeList) {
										// Can't path
										if(this.delegator.MovePossible(nodeBest.iNode, iNodeLinked) == false) {
											continue;
										}

										// Get cost
										float	newCostG = nodeBest.Cost_G + this.delegator.Cost(nodeBest.iNode, iNodeLinked);
										// H estimates the remaining cost from the linked node to
										// the destination, and F = G + H orders the open set.
										// Example: expanded G 3 plus step cost 2 gives G 5; with H
										// 4, F is 9.
										float	newCostH = this.delegator.HeuristicValue(iNodeLinked, this.iNodeDestination);
										float	newCostF = newCostG + newCostH;
										
										// Only a positive maxCost limits G, so 0 or -1 switches
										// the limit off.
										if(maxCost > 0 && newCostG > maxCost) {
											continue;
										}
										
										XAStarNode	nodeLinked;

										// Exists in list
										if(nodeDictionaryTotal.ContainsKey(iNodeLinked)) {
											// A node already seen is updated only if the new F is
											// strictly lower than its stored F.
											nodeLinked = nodeDictionaryTotal[iNodeLinked];

											// Complete cost is higher
											if(newCostF >= nodeLinked.Cost_F) {
												continue;
											}
										}
										// Not found in list
										else {
											nodeLinked = new XAStarNode();
											nodeLinked.iNode = iNodeLinked;

											// Add to total list
											nodeDictionaryTotal.Add(iNodeLinked, nodeLinked);
										}

										// Take out of opened list, to add again under the new F
										if(NodeListOpened_Exists(iNodeLinked)) {
											// The open list is keyed by F, so changing Cost_F in
											// place would leave the entry under its old key.
											// Removing it first and adding it back after the
											// update keeps the order right.
											NodeListOpened_Remove(nodeLinked);
										}

										nodeLinked.Cost_G = newCostG;
										nodeLinked.Cost_F = newCostF;
										nodeLinked.parent = nodeBest;
										
										// Remove from closed list
										if(nodeDictionaryClosed.ContainsKey(iNodeLinked)) {
											nodeDictionaryClosed.Remove(iNodeLinked);
										}
										
										// Add to opend list
										NodeListOpened_Add(nodeLinked);
									}
									
									// Add to closed list
									nodeDictionaryClosed.Add(nodeBest.iNode, nodeBest);
								}
								
								// Reached either when the destination is found or when the open
								// set runs empty; in the second case path is still null.
								this.delegator.FindPathFinished(path);

								yield return null;
							}
}
