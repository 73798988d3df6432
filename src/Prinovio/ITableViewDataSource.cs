/*
 * Data source a TableView asks for its row count, each row's height, and the cell to show for a
 * row.
 */
using UnityEngine;

namespace Prinovio
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView( TableView tableView );
        float GetHeightForRowInTableView( TableView tableView, int row );
        TableViewCell GetCellForRowInTableView( TableView tableView, int row );
    }
}
