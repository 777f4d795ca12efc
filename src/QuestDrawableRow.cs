/*
 * Gives the table one column per child node so they share one row, then creates and draws each
 * child into it.
 */
using UnityEngine;

/// <summary>
/// Drawables side by side in one row.
/// </summary>
public class QuestDrawableRow : QuestDrawable
{
	private QuestXml.Row rowXml;
	private SheetTitle sheet;

	public QuestDrawableRow(QuestXml.Row rowXml, SheetTitle sheet) : base(rowXml)
	{
		this.rowXml = rowXml;
		this.sheet = sheet;
	}

	protected override GameObject Make(Transform parent)
	{
		int columns = rowXml.drawables != null ? rowXml.drawables.Length : 0;
		GameObject row = AddTable(parent, Mathf.Max(columns, 1));
		if (rowXml.drawables != null)
		{
			foreach (QuestXml.NodeDrawable drawable in rowXml.drawables)
				drawable.Create(null, sheet).Draw(row.transform);
		}
		// Reposition runs after every child is drawn so the layout includes them.
		row.GetComponent<UITable>().Reposition();
		return row;
	}
}
