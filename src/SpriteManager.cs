/*
 * Holds two fonts, fourteen sprite arrays and one static instance, with getters that turn an id
 * enum into an array index. Awake keeps the first instance: it becomes instance and survives scene
 * loads, while any later copy destroys its own object and returns before DontDestroyOnLoad. Each
 * getter casts its enum to int and indexes its array without a range check, so an id must be below
 * the array's length or it throws, and a slot left unfilled gives null.
 */
using UnityEngine;

namespace com.alrivex.battlecat
{
	/// <summary>
	/// The sprites and fonts the UI picks by id. Each list is filled in the scene in the order of
	/// its id (a table Index or resource number). Keeps one persistent instance across scene
	/// loads, as SoundManager does.
	/// </summary>
	public class SpriteManager : MonoBehaviour
	{
		/// <summary>
		/// Set by the first Awake and kept across scene loads; code that reads it before that Awake
		/// gets null.
		/// </summary>
		public static SpriteManager instance = null;

		public Font m_Korean;
		public Font m_Global;

		public Sprite[] m_CastleSprite;
		public Sprite[] m_CastleIconSprite;
		public Sprite[] m_StageBgSprite;
		public Sprite[] m_StageGradeSprite;
		public Sprite[] m_TombstoneUnitSprite;
		public Sprite[] m_ElfSprite;
		public Sprite[] m_BuddyHeroUnitSprite;
		public Sprite[] m_BuddyMercenaryUnitSprite;
		public Sprite[] m_CombineBuffSprite;
		public Sprite[] m_MercenarySkillSprite;
		public Sprite[] m_ShopSprite;
		public Sprite[] m_TreasureIconSprite;
		public Sprite[] m_SkillSprite;
		public Sprite[] m_HeroUnitSprite;

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else if (instance != this)
			{
				// Unity destroys the object at the end of the frame, so the copy still exists
				// until then; the return keeps it out of DontDestroyOnLoad, so it goes with its
				// own scene.
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// getCastleSprite((E_CASTLE)3) returns m_CastleSprite[3]; the castle and its icon share
		/// one id, so both arrays need the same order.
		/// </summary>
		public Sprite getCastleSprite(E_CASTLE eCastle)										{ return m_CastleSprite[(int)eCastle]; }
		public Sprite getCastleIconSprite(E_CASTLE eCastle)									{ return m_CastleIconSprite[(int)eCastle]; }
		public Sprite getStageBgSprite(E_STAGE_BG eStageBg)									{ return m_StageBgSprite[(int)eStageBg]; }
		public Sprite getStageGradeSprite(E_STAGE_GRADE eGrade)								{ return m_StageGradeSprite[(int)eGrade]; }
		public Sprite getTombstoneUnitSprite(E_TOMBSTONE eTombstone)						{ return m_TombstoneUnitSprite[(int)eTombstone]; }
		public Sprite getElfSprite(E_ELF_IMAGE eElf)										{ return m_ElfSprite[(int)eElf]; }
		public Sprite getBuddyHeroUnitSprite(E_BUDDY_HERO_UNIT_SPRITE eHero)				{ return m_BuddyHeroUnitSprite[(int)eHero]; }
		public Sprite getBuddyMercenaryUnitSprite(E_BUDDY_MERCENARY_UNIT_SPRITE eMercenary)	{ return m_BuddyMercenaryUnitSprite[(int)eMercenary]; }
		public Sprite getCombineBuffSprite(E_COMBINE_BUFF_SPRITE eBuff)						{ return m_CombineBuffSprite[(int)eBuff]; }
		public Sprite getMercenarySkillSprite(E_MERCENARY_SKILL_ICON_SPRITE eSkill)			{ return m_MercenarySkillSprite[(int)eSkill]; }
		public Sprite getShopSprite(E_SHOP_ICON eShop)										{ return m_ShopSprite[(int)eShop]; }
		public Sprite getTreasureIconSprite(E_TREASURE_ICON eTreasure)						{ return m_TreasureIconSprite[(int)eTreasure]; }
		public Sprite getSkillSprite(E_SKILL_SPRITE eSkill)									{ return m_SkillSprite[(int)eSkill]; }
		public Sprite getHeroUnitSprite(E_HERO_UNIT_SPRITE eHero)							{ return m_HeroUnitSprite[(int)eHero]; }
	}
}
