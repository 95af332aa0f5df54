/*
 * Three callback types, each passing the one hero skill record that the event concerns.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
	public delegate void onLearnHeroSkillData(HeroSkillData pSkillData);
	public delegate void onUseHeroSkillData(HeroSkillData pSkillData);
	public delegate void onEndHeroSkillData(HeroSkillData pSkillData);
}
