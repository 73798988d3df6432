/*
 * Supplies an A* search with its graph rules: whether a step between two nodes is allowed, what
 * the step costs, and the heuristic estimate between nodes.
 */
using UnityEngine;

public interface IXAStar {
		bool MovePossible( IXAStarNode nodeFrom, IXAStarNode nodeTo );
		float HeuristicValue( IXAStarNode nodeFrom, IXAStarNode nodeTo );
		float Cost( IXAStarNode nodeFrom, IXAStarNode nodeTo );
}
