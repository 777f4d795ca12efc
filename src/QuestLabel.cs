using UnityEngine;

/// <summary>
/// A line of text, translated from the quest's sheet.
/// </summary>
public class QuestLabel : QuestDrawable
{
	private QuestXml.Label labelXml;
	private SheetTitle sheet;

	public QuestLabel(QuestXml.Label labelXml, SheetTitle sheet) : base(labelXml)
	{
		this.labelXml = labelXml;
		this.sheet = sheet;
	}

	protected override GameObject Make(Transform parent)
	{
		return AddLabel(parent, T.translate(sheet, labelXml.text), labelXml.pivot).gameObject;
	}
}
