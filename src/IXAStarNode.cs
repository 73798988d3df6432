using System.Collections.Generic;
using UnityEngine;

// スタートからゴールまでのルートを取得するクラスであるIXAStarのクラスにはまだ依存しない
// 依存したい場合は、IXAStarを依存することも可能だが、以下のメソッドLinkedNodeListを同じように実装する必要がある

public interface IXAStarNode {
		// This class Linked the next node.
		// 竹ノ進んでいく、次の進行方向の候補ノードの一覧を返す
		List<IXAStarNode> LinkedNodeList();
}
