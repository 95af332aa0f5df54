namespace com.alrivex.battlecat
{
	/// <summary>
	/// Sprite ids handed to SpriteManager. Callers only cast an int to these (a table Index or
	/// resource number), so each value is that number and no member is named.
	/// </summary>
	public enum E_CASTLE { }
	public enum E_STAGE_BG { }
	public enum E_STAGE_GRADE { }
	public enum E_TOMBSTONE { }
	public enum E_ELF_IMAGE { }
	public enum E_BUDDY_HERO_UNIT_SPRITE { }
	public enum E_BUDDY_MERCENARY_UNIT_SPRITE { }
	public enum E_COMBINE_BUFF_SPRITE { }
	public enum E_MERCENARY_SKILL_ICON_SPRITE { }
	public enum E_SHOP_ICON { }
	public enum E_TREASURE_ICON { }
	public enum E_SKILL_SPRITE { }
	public enum E_HERO_UNIT_SPRITE { }
}
