/*
 * Extends the A* rules with callbacks that receive a finished search: the nodes a move can reach,
 * or a found path.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IXAStarCoroutine : IXAStar {
		void FindNodeListMovePossibleFinished( List <IXAStarNode> nodeList );
		void FindPathFinished( XAStarPath path );
}
