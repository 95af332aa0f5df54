/*
 * Menu callbacks: one passes a join flag, the other the selected hero tab.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu {
	public delegate void onChangeUIMercenaryJoinInfo(bool bJoint);
	public delegate void onHeroTabSelect(E_HERO_TAB eHeroTab);
}
