/*
 * Pools effect units by E_EFFECT_TYPE so that spawning an effect reuses an idle unit before
 * loading a new prefab. getEffect and the gold and cash helpers take a unit from the front of its
 * type's pool, or create one. They add it to the active list, parent it to a layer, call its init
 * and hook onRemoveEffect. Each frame, action forwards the elapsed time to every active unit. When
 * a unit finishes, it calls back onRemoveEffect, which moves it from the active list back into the
 * pool named by its own EffectType. init must run, as it does in Awake, before any spawn call.
 */
using UnityEngine;
using System.Collections.Generic;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class GameEffectManager : MonoBehaviour {
		public Transform m_pGameEffectLayer;
		public Transform m_pUIEffectLayer;
		public Transform m_pParticleLayer;
		public Transform m_pUIGoodsLayer;

		private List<GameEffectUnit> m_pGoldEffectList;
		private List<GameEffectUnit> m_pCashEffectList;
		private List<GameEffectUnit> m_pNormalDamageEffectList;
		private List<GameEffectUnit> m_pCriticalDamageEffectList;
		private List<GameEffectUnit> m_pTouchDamageEffectList;
		private List<GameEffectUnit> m_pMercenaryDamageEffectList;
		private List<GameEffectUnit> m_pGhostEffectList;
		private List<GameEffectUnit> m_pTouchEffectList;

		/// <summary>
		/// Maps each effect type to its pool of idle units; a type with no entry throws
		/// KeyNotFoundException on lookup.
		/// </summary>
		private Dictionary<E_EFFECT_TYPE, List<GameEffectUnit>> m_pEffectList;
		/// <summary>
		/// Units currently spawned and updated by action; a unit is in here or in its pool, moved
		/// between them by getEffect and onRemoveEffect.
		/// </summary>
		private List<GameEffectUnit> m_pActiveEffectList;

		/// <summary>
		/// Set in Awake, so it refers to whichever manager woke last.
		/// </summary>
		public static GameEffectManager instance;

		void Awake() {
			instance = this;
			init();
		}

		/// <summary>
		/// The named pool lists survive a repeated init and keep their idle units, but the
		/// dictionary is rebuilt. The gold value, UI gold and UI cash pools get fresh empty lists
		/// each time, so their idle units are dropped.
		/// </summary>
		public void init () {
			m_pEffectList = new Dictionary<E_EFFECT_TYPE, List<GameEffectUnit>>();

			if (m_pGoldEffectList == null) {
				m_pGoldEffectList = new List<GameEffectUnit>();
			}

			if (m_pCashEffectList == null) {
				m_pCashEffectList = new List<GameEffectUnit>();
			}

			if (m_pNormalDamageEffectList == null) {
				m_pNormalDamageEffectList = new List<GameEffectUnit>();
			}

			if (m_pCriticalDamageEffectList == null) {
				m_pCriticalDamageEffectList = new List<GameEffectUnit>();
			}

			if (m_pTouchDamageEffectList == null) {
				m_pTouchDamageEffectList = new List<GameEffectUnit>();
			}

			if (m_pMercenaryDamageEffectList == null) {
				m_pMercenaryDamageEffectList = new List<GameEffectUnit>();
			}

			if (m_pGhostEffectList == null) {
				m_pGhostEffectList = new List<GameEffectUnit>();
			}

			if (m_pActiveEffectList == null) {
				m_pActiveEffectList = new List<GameEffectUnit>();
			}

			if (m_pTouchEffectList == null) {
				m_pTouchEffectList = new List<GameEffectUnit>();
			}

			m_pEffectList[E_EFFECT_TYPE.E_GOLD_EFFECT] = m_pGoldEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_CASH_EFFECT] = m_pCashEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_NORMAL_DAMAGE] = m_pNormalDamageEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_CRITICAL_DAMAGE] = m_pCriticalDamageEffectList;
			// The E_TOUCH_EFFECT key shares the list held in m_pTouchDamageEffectList.
			m_pEffectList[E_EFFECT_TYPE.E_TOUCH_EFFECT] = m_pTouchDamageEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_MERCENARY_EFFECT] = m_pMercenaryDamageEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_GHOST_UNIT] = m_pGhostEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_GOLD_VALUE_EFFECT] = new List<GameEffectUnit>();
			m_pEffectList[E_EFFECT_TYPE.E_P_TOUCH_EFFECT] = m_pTouchEffectList;
			m_pEffectList[E_EFFECT_TYPE.E_UI_GOLD_EFFECT] = new List<GameEffectUnit>();
			m_pEffectList[E_EFFECT_TYPE.E_UI_CASH_EFFECT] = new List<GameEffectUnit>();
		}

		/// <summary>
		/// Placement follows the unit's flags: particle units go to the particle layer, units with
		/// isGameUi set go to the game effect layer, and the rest go to the UI effect layer.
		/// Because isGameUi defaults to true, only subclasses that clear it, such as
		/// GoldValueEffect, land on the UI effect layer.
		/// </summary>
		public GameEffectUnit getEffect (E_EFFECT_TYPE eEffectType, Vector3 vStartPosition, double dValue = 0.0) {
			GameEffectUnit pEffectUnit = null;

			if (m_pEffectList[eEffectType].Count == 0) {
				pEffectUnit = createEffectUnit(eEffectType);
			} else {
				pEffectUnit = m_pEffectList[eEffectType][0];
				m_pEffectList[eEffectType].RemoveAt(0);
			}

			m_pActiveEffectList.Add(pEffectUnit);

			if (pEffectUnit.isParticle) {
				pEffectUnit.transform.SetParent(m_pParticleLayer);
			} else if (pEffectUnit.isGameUi) {
				pEffectUnit.transform.SetParent(m_pGameEffectLayer);
			} else {
				pEffectUnit.transform.SetParent(m_pUIEffectLayer);
			}

			// init runs after reparenting, so units that set localPosition in init are placed
			// relative to the chosen layer.
			pEffectUnit.init(vStartPosition, dValue);

			pEffectUnit.onRemoveEffect = onRemoveEffect;

			return pEffectUnit;
		}

		/// <summary>
		/// When nGoldCount is left at 1, the number of coins is min(5, whole part of dGold), and
		/// every coin carries an equal share. For example, dGold 12 gives 5 coins of 2.4, and dGold
		/// 3.7 gives 3 coins of about 1.233. Gold below 1 gives zero coins, so the loop spawns
		/// nothing. Any other nGoldCount is used as the count directly.
		/// </summary>
		public void getGoldEffect (Vector3 vStartPosition, double dGold, int nGoldCount = 1) {
			int nEffectCount = nGoldCount;

			if (nGoldCount == 1) {
				if (dGold < 5) {
					nEffectCount = (int)dGold;
				} else {
					nEffectCount = 5;
				}
			}

			double dEachGold = dGold / nEffectCount;

			for (int i = 0; i < nEffectCount; i++) {
				getEffect(E_EFFECT_TYPE.E_GOLD_EFFECT, vStartPosition, dEachGold);
			}
		}

		/// <summary>
		/// Spawns up to 20 UI coins that share dGold equally; for example, 50 gives 20 coins of
		/// 2.5. These coins always go to the goods layer instead of the layer chosen by flags.
		/// </summary>
		public void getUIGoldEffect (Vector3 vStartPosition, double dGold) {
			GameEffectUnit pEffectUnit = null;

			E_EFFECT_TYPE eEffectType = E_EFFECT_TYPE.E_UI_GOLD_EFFECT;
			double dEachGold = 0;
			int nEffectCount = 0;

			if (dGold < 20) {
				nEffectCount = (int)dGold;
			} else {
				nEffectCount = 20;
			}

			dEachGold = dGold / nEffectCount;

			for (int i = 0; i < nEffectCount; i++) {
				if (m_pEffectList[eEffectType].Count == 0) {
					pEffectUnit = createEffectUnit(eEffectType);
				} else {
					pEffectUnit = m_pEffectList[eEffectType][0];
					m_pEffectList[eEffectType].RemoveAt(0);
				}

				m_pActiveEffectList.Add(pEffectUnit);

				pEffectUnit.transform.SetParent(m_pUIGoodsLayer);
				pEffectUnit.init(vStartPosition, dEachGold);

				pEffectUnit.onRemoveEffect = onRemoveEffect;
			}
		}

		/// <summary>
		/// Spawns one UI cash unit per point of nCash, each worth 1, with no upper limit.
		/// </summary>
		public void getUICashEffect (Vector3 vStartPosition, int nCash) {
			GameEffectUnit pEffectUnit = null;

			E_EFFECT_TYPE eEffectType = E_EFFECT_TYPE.E_UI_CASH_EFFECT;
			int nEffectCount = nCash;

			for (int i = 0; i < nEffectCount; i++) {
				if (m_pEffectList[eEffectType].Count == 0) {
					pEffectUnit = createEffectUnit(eEffectType);
				} else {
					pEffectUnit = m_pEffectList[eEffectType][0];
					m_pEffectList[eEffectType].RemoveAt(0);
				}

				m_pActiveEffectList.Add(pEffectUnit);

				pEffectUnit.transform.SetParent(m_pUIGoodsLayer);
				pEffectUnit.init(vStartPosition, 1);

				pEffectUnit.onRemoveEffect = onRemoveEffect;
			}
		}

		/// <summary>
		/// Like getUICashEffect, but capped at 20 units and marked as shop cash.
		/// </summary>
		public void getUICashEffectForShop (Vector3 vStartPosition, int nCash) {
			UICashEffectUnit pEffectUnit = null;

			E_EFFECT_TYPE eEffectType = E_EFFECT_TYPE.E_UI_CASH_EFFECT;
			int nEffectCount = nCash;

			if (nEffectCount > 20) {
				nEffectCount = 20;
			}

			for (int i = 0; i < nEffectCount; i++) {
				if (m_pEffectList[eEffectType].Count == 0) {
					pEffectUnit = createEffectUnit(eEffectType) as UICashEffectUnit;
				} else {
					pEffectUnit = (m_pEffectList[eEffectType][0] as UICashEffectUnit);
					m_pEffectList[eEffectType].RemoveAt(0);
				}

				m_pActiveEffectList.Add(pEffectUnit);

				pEffectUnit.transform.SetParent(m_pUIGoodsLayer);
				pEffectUnit.init(vStartPosition, 1);

				// This must come after init, because init resets bShop to false.
				pEffectUnit.bShop = true;

				pEffectUnit.onRemoveEffect = onRemoveEffect;
			}
		}

		/// <summary>
		/// Loads the prefab from Resources on every creation. Types without a branch here return
		/// null.
		/// </summary>
		private GameEffectUnit createEffectUnit (E_EFFECT_TYPE eEffectType) {
			GameEffectUnit pEffectUnit = null;

			if (eEffectType == E_EFFECT_TYPE.E_GHOST_UNIT) {
				pEffectUnit = GameObject.Instantiate<GhostEffectUnit>(Resources.Load<GhostEffectUnit>("Prefabs/effect/Ghost/GhostUnit"));
			} else if (eEffectType == E_EFFECT_TYPE.E_GOLD_EFFECT) {
				pEffectUnit = GameObject.Instantiate<GoldEffectUnit>(Resources.Load<GoldEffectUnit>("Prefabs/effect/GoldEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_NORMAL_DAMAGE) {
				pEffectUnit = GameObject.Instantiate<DamageEffect>(Resources.Load<DamageEffect>("Prefabs/effect/DamageEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_CRITICAL_DAMAGE) {
				pEffectUnit = GameObject.Instantiate<CriticalDamageEffect>(Resources.Load<CriticalDamageEffect>("Prefabs/effect/CriticalDamageEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_GOLD_VALUE_EFFECT) {
				pEffectUnit = GameObject.Instantiate<GoldValueEffect>(Resources.Load<GoldValueEffect>("Prefabs/effect/GoldValueEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_P_TOUCH_EFFECT) {
				pEffectUnit = GameObject.Instantiate<PTouchEffectUnit>(Resources.Load<PTouchEffectUnit>("Prefabs/effect/TouchEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_UI_GOLD_EFFECT) {
				pEffectUnit = GameObject.Instantiate<UIGoldEffectUnit>(Resources.Load<UIGoldEffectUnit>("Prefabs/effect/UIGoldValueEffect"));
			} else if (eEffectType == E_EFFECT_TYPE.E_UI_CASH_EFFECT) {
				pEffectUnit = GameObject.Instantiate<UICashEffectUnit>(Resources.Load<UICashEffectUnit>("Prefabs/effect/UICashValueEffect"));
			}

			return pEffectUnit;
		}

		/// <summary>
		/// Unhooks the callback and lets the unit deactivate itself, then moves it from the active
		/// list into the pool for its EffectType, ready for the next getEffect.
		/// </summary>
		public void onRemoveEffect (GameEffectUnit pEffectUnit) {
			pEffectUnit.onRemoveEffect -= onRemoveEffect;
			pEffectUnit.remove();

			m_pActiveEffectList.Remove(pEffectUnit);
			m_pEffectList[pEffectUnit.EffectType].Add(pEffectUnit);
		}

		public void allRemoveEffect () {
			if (m_pActiveEffectList == null) return;

			// Always takes index 0, because each onRemoveEffect call takes that element out of the
			// active list.
			while (m_pActiveEffectList.Count > 0) {
				onRemoveEffect(m_pActiveEffectList[0]);
			}
		}

		public void action (float fElapsed) {
			if (m_pActiveEffectList == null) return;

			// Count is read again on each pass, because units can leave the list through
			// onRemoveEffect while this loop runs.
			for (int i = 0; i < m_pActiveEffectList.Count; i++) {
				m_pActiveEffectList[i].action(fElapsed);
			}
		}
	}
}
