/*
 * A table cell that shows its row label and counts how many times this cell instance became
 * visible, so a reused cell's count grows across rows.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;

namespace Prinovio.Examples
{
	public class VisibleCounterCell : TableViewCell
	{
		public Text m_rowNumberText;
		public Text m_visibleCountText;

		private int m_numTimesBecameVisible;

		public void SetRowNumber(int rowNumber)
		{
			m_rowNumberText.text = "Row " + rowNumber;
		}

		public void NotifyBecameVisible()
		{
			// The count is per cell object, not per row.
			m_numTimesBecameVisible++;
			m_visibleCountText.text = "# rows this cell showed : " + m_numTimesBecameVisible;
		}
	}
}
