/*
 * Callbacks a BlTable asks for its mask layer position and size, the spacing between cells, the
 * cell count, and the content of the cell at an index.
 */
using UnityEngine;

// BlTableデータソース
public interface BlITableUser
{
    Vector3 MaskLayerPosition(BlTable table);
    Vector2 MaskLayerSize(BlTable table);

    Vector2 DistanceOfBetweenCell();
    int NumberOfCellDataInTable( BlTable table );
    RectTransform CellDataAtIndex( BlTable table, BlTableCell cell ,int index );
}
