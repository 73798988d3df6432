/// <summary>
/// Search record linking a graph node to its parent, its cost so far G and its estimated total cost
/// F.
/// </summary>
public class XAStarNode {
	public XAStarNode	 	parent;

	public IXAStarNode		iNode;

	public float			Cost_G;
	public float			Cost_F;

	public					XAStarNode() {}
}
