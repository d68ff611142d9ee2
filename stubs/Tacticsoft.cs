// Stands in for the Tacticsoft TableView for uGUI asset (namespace Tacticsoft): a table that asks
// its data source for rows, heights and cells, and keeps the cells it no longer shows in a pool per
// reuse identifier. Headless, so there is no scrolling: every row's cell is laid out, one under the
// other. Setting the data source only flags a reload, done in the table's next Update.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft {

	public interface ITableViewDataSource {
		int GetNumberOfRowsForTableView(TableView tableView);
		float GetHeightForRowInTableView(TableView tableView, int row);
		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}

	public class TableViewCell : MonoBehaviour {
		public string reuseIdentifier {
			get { return GetType().Name; }
		}
	}

	public class TableView : MonoBehaviour {
		private ITableViewDataSource m_dataSource;
		private bool m_requiresReload;
		private List<TableViewCell> m_visibleCells = new List<TableViewCell>();
		private Dictionary<string, List<TableViewCell>> m_reusableCells = new Dictionary<string, List<TableViewCell>>();

		public ITableViewDataSource dataSource {
			set {
				m_dataSource = value;
				m_requiresReload = true;
			}
		}

		void Update() {
			if (m_requiresReload) {
				ReloadData();
			}
		}

		public void ReloadData() {
			m_requiresReload = false;

			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			float[] heights = new float[rows];
			for (int row = 0; row < rows; row++) {
				heights[row] = m_dataSource.GetHeightForRowInTableView(this, row);
			}

			foreach (TableViewCell cell in m_visibleCells) {
				if (cell != null) {
					StoreCellForReuse(cell);
				}
			}
			m_visibleCells.Clear();

			float y = 0;
			for (int row = 0; row < rows; row++) {
				TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
				cell.transform.SetParent(this.transform, false);
				cell.transform.SetAsLastSibling();
				RectTransform cellTransform = cell.GetComponent<RectTransform>();
				cellTransform.sizeDelta = new Vector2(cellTransform.sizeDelta.x, heights[row]);
				cellTransform.anchoredPosition = new Vector2(0, y);
				y -= heights[row];
				m_visibleCells.Add(cell);
			}
		}

		public TableViewCell GetReusableCell(string reuseIdentifier) {
			List<TableViewCell> cells;
			if (!m_reusableCells.TryGetValue(reuseIdentifier, out cells) || cells.Count == 0) {
				return null;
			}
			TableViewCell cell = cells[0];
			cells.RemoveAt(0);
			cell.gameObject.SetActive(true);
			return cell;
		}

		private void StoreCellForReuse(TableViewCell cell) {
			List<TableViewCell> cells;
			if (!m_reusableCells.TryGetValue(cell.reuseIdentifier, out cells)) {
				cells = new List<TableViewCell>();
				m_reusableCells[cell.reuseIdentifier] = cells;
			}
			cell.gameObject.SetActive(false);
			cells.Add(cell);
		}
	}
}
