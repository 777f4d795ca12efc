/// <summary>
/// The sheets of the translation table (Resources/Translations.txt); quests use their npc name as
/// the sheet.
/// </summary>
public enum SheetTitle
{
	UI,
	ui,
	System,
	block,
	Items,
	ItemNames,
	Mobs,
	Achievements,
	Guide,
	Merchant,
}
