// Stand-in for the Prinovio table view component (the `TableView` type that
// src/Prinovio/ITableViewDataSource.cs names). The game only uses it as a parameter type and calls
// none of its members, so an empty plain class is enough.
namespace Prinovio
{
	public class TableView
	{
	}
}
