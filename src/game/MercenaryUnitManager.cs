/*
 * Creates and tracks mercenary units for a list of MercenaryData, keyed by each data's index. init
 * subscribes to every data's join event and builds units for mercenaries already joined. Joining
 * and leaving then move units between the active and inactive tables, while the total table holds
 * every unit ever created and is the one startStage, setTarget, setAllBackMove and action walk
 * through. Each unit also listens to its own data, so when a mercenary leaves the manager only
 * updates its tables. remove unsubscribes and destroys every unit.
 */
using com.alrivex.battlecat.data;
using System.Collections.Generic;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class MercenaryUnitManager
    {
        // 합류된 용병
        private Dictionary<int, MercenaryUnit> m_pActiveMercenaryList;
        // 탈퇴된 용병
        private Dictionary<int, MercenaryUnit> m_pDeactiveMercenaryList;

        /// <summary>
        /// Every unit created, one per data index. Entries are never removed before remove, so
        /// units that have left are still ticked.
        /// </summary>
        private Dictionary<int, MercenaryUnit> m_pTotalMercenaryList;

        private Transform m_pParent;

        private HeroUnit m_pLeaderUnit;

        private List<MercenaryData> m_pMercenaryDataList;
        
        public MercenaryUnitManager()
        { }

        public void init(Transform pParent, List<MercenaryData> pMercenaryDataList, HeroUnit pLeaderUnit)
        {
            m_pParent = pParent;
            m_pLeaderUnit = pLeaderUnit;
            m_pMercenaryDataList = pMercenaryDataList;

            m_pActiveMercenaryList = new Dictionary<int, MercenaryUnit>();
            m_pDeactiveMercenaryList = new Dictionary<int, MercenaryUnit>();
            m_pTotalMercenaryList = new Dictionary<int, MercenaryUnit>();

            for (int i = 0; i < pMercenaryDataList.Count; i++)
            {
                // Subscribed before any unit exists, so the manager hears join changes for
                // mercenaries that have no unit yet.
                pMercenaryDataList[i].onChangeJoinMercenaryData += onChangeJoinMercenaryData;

                // Data with Level above zero is applied at once. A joined mercenary gets a unit,
                // and a non-joined one has no active entry, so nothing happens.
                if (pMercenaryDataList[i].Level > 0)
                {
                    onChangeJoinMercenaryData(pMercenaryDataList[i]);
                }
            }  
        }

        public void initMercenaryUnit() { }

        public void onChangeJoinMercenaryData(MercenaryData pData)
        {
            if (pData.isJoin)
            {
                joinMercenaryList(pData);
            }
            else
            {
                excludeMercenaryList(pData);
            }
        }

        public MercenaryUnit addMercenary(MercenaryData pMercenaryData)
        {
            MercenaryUnit pMercenaryUnit = null;

            // An inactive entry may hold null, so its presence alone is not enough; a missing or
            // null entry means a new unit is built.
            if (m_pDeactiveMercenaryList.ContainsKey(pMercenaryData.index) == false ||
                m_pDeactiveMercenaryList[pMercenaryData.index] == null)
            {
                pMercenaryUnit = createMercenaryUnit(pMercenaryData);
            }
            else
            {
                pMercenaryUnit = m_pDeactiveMercenaryList[pMercenaryData.index];
            }

            return pMercenaryUnit;
        }

        public void resetStagePosition() { }

        public void startStage(MapData pMapData)
        {
            if (m_pTotalMercenaryList == null)
            {
                return;
            }

            Dictionary<int, MercenaryUnit>.Enumerator iter = m_pTotalMercenaryList.GetEnumerator();

            while (iter.MoveNext())
            {
                // Every unit is given the new floor and start position; units that have not joined
                // return early from both.
                iter.Current.Value.setFloor(pMapData, true);
                iter.Current.Value.startPosition();
            }
        }

        public void setTarget()
        {
            if (m_pTotalMercenaryList == null)
            {
                return;
            }

            Dictionary<int, MercenaryUnit>.Enumerator iter = m_pTotalMercenaryList.GetEnumerator();

            while (iter.MoveNext())
            {
                // Units that have not joined are hidden by their own setTarget.
                iter.Current.Value.setTarget();
            }
        }

        public void setAllBackMove()
        {
            if (m_pTotalMercenaryList == null)
            {
                return;
            }

            Dictionary<int, MercenaryUnit>.Enumerator iter = m_pTotalMercenaryList.GetEnumerator();

            while (iter.MoveNext())
            {
                iter.Current.Value.setAttackBackState();
                iter.Current.Value.changeAttackBackState();
            }
        }

        public MercenaryUnit joinMercenaryList(MercenaryData pMercenaryData)
        {
            MercenaryUnit pMercenaryUnit = null;

            // Reuses a unit kept from earlier, otherwise creates one. The inactive entry is left
            // in place, so a reused unit sits in both tables until it next leaves.
            if (m_pDeactiveMercenaryList.ContainsKey(pMercenaryData.index) == false ||
                m_pDeactiveMercenaryList[pMercenaryData.index] == null)
            {
                pMercenaryUnit = createMercenaryUnit(pMercenaryData);
            }
            else
            {
                pMercenaryUnit = m_pDeactiveMercenaryList[pMercenaryData.index];
            }

            m_pActiveMercenaryList[pMercenaryData.index] = pMercenaryUnit;
            // Applies the join directly, since a unit created just now subscribed to the data only
            // inside createMercenaryUnit and has not seen this join.
            m_pActiveMercenaryList[pMercenaryData.index].onChangeJoinMercenaryData(pMercenaryData);

            return pMercenaryUnit;
        }

        public void excludeMercenaryList(MercenaryData pMercenaryData)
        {
            // Leaving with no active unit does nothing.
            if (m_pActiveMercenaryList.ContainsKey(pMercenaryData.index) == false ||
                m_pActiveMercenaryList[pMercenaryData.index] == null)
            {
                return;
            }

            // The unit moves to the inactive table, and its active entry is set to null rather
            // than removed, which is why lookups check for null.
            m_pDeactiveMercenaryList[pMercenaryData.index] = m_pActiveMercenaryList[pMercenaryData.index];

            m_pActiveMercenaryList[pMercenaryData.index] = null;
        }

        public MercenaryUnit createMercenaryUnit(MercenaryData pMercenaryData)
        {
            // Loads the mercenary prefab from Resources and instantiates a copy.
            MercenaryUnit pUnit = Object.Instantiate(Resources.Load<MercenaryUnit>("Prefabs/game/unit/Mercenary"));

            pUnit.transform.SetParent(m_pParent);
            pUnit.transform.localScale = new Vector3(1f, 1f, 1f);
            // Placed left of the parent's origin; startPosition later moves it beside the leader.
            pUnit.transform.localPosition = new Vector3(-3f, 1.8f, 1f);

            pUnit.setData(pMercenaryData, 3f);
            pUnit.setLeader(m_pLeaderUnit, 3f);

            // A new unit is recorded as inactive; joinMercenaryList marks it active afterwards.
            m_pDeactiveMercenaryList[pMercenaryData.index] = pUnit;

            m_pTotalMercenaryList[pMercenaryData.index] = pUnit;

            return pUnit;
        }

        public void action(float fElapsed)
        {
            if (m_pTotalMercenaryList == null)
            {
                return;
            }

            Dictionary<int, MercenaryUnit>.Enumerator iter = m_pTotalMercenaryList.GetEnumerator();

            while (iter.MoveNext())
            {
                // Every unit created is ticked, joined or not.
                iter.Current.Value.action(fElapsed);
            }
        }

        public void remove()
        {
            if (m_pMercenaryDataList != null)
            {
                // Unsubscribing first keeps join events from reaching the manager while its tables
                // are being torn down.
                for (int i = 0; i < m_pMercenaryDataList.Count; i++)
                {
                    m_pMercenaryDataList[i].onChangeJoinMercenaryData -= onChangeJoinMercenaryData;
                }

                m_pMercenaryDataList = null;
            }

            if (m_pActiveMercenaryList != null)
            {
                m_pActiveMercenaryList.Clear();
                m_pActiveMercenaryList = null;
            }

            if (m_pDeactiveMercenaryList != null)
            {
                m_pDeactiveMercenaryList.Clear();
                m_pDeactiveMercenaryList = null;
            }

            if (m_pTotalMercenaryList != null)
            {
                Dictionary<int, MercenaryUnit>.Enumerator iter = m_pTotalMercenaryList.GetEnumerator();

                while (iter.MoveNext())
                {
                    MercenaryUnit pUnit = iter.Current.Value;
                    // Each unit destroys its own GameObject and drops its data subscriptions.
                    pUnit.remove();
                }

                m_pTotalMercenaryList.Clear();
                m_pTotalMercenaryList = null;
            }

            m_pParent = null;
            m_pLeaderUnit = null;
        }
    }
}
