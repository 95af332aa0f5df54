/*
 * Creates and owns the elf units that follow one leader hero. init subscribes to the buy event of
 * every ElfData in the list and spawns a unit for each one with Level above 0, except Index 3. A
 * later purchase spawns a unit when that elf first reaches level 1. startStage passes the map to
 * every unit, action ticks them in list order, and remove unsubscribes before destroying the
 * units.
 */
using UnityEngine;
using System.Collections.Generic;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.game
{
	public class ElfUnitManager
	{
		// Elf 유닛
		private List<ElfUnit> m_pElfUnit;

		private Transform m_pParent;
		
		private HeroUnit m_pLeaderUnit;

		private List<ElfData> m_pElfDataList;

		public ElfUnitManager()
		{
		}

		/// <summary>
		/// elf 생성
		/// </summary>
		/// <param name="pParent"></param>
		/// <param name="pElfDataList"></param>
		public void init ( Transform pParent, List<ElfData> pElfDataList, HeroUnit pLeaderUnit )
		{
			m_pParent = pParent;
			m_pLeaderUnit = pLeaderUnit;

			// Unhooking the previous list first keeps a repeated init from receiving the same buy
			// events twice.
			unsubscribeElfData();
			m_pElfDataList = pElfDataList;

			m_pElfUnit = new List<ElfUnit>();

			for( int i=0; i<pElfDataList.Count; i++ )
			{
				pElfDataList[i].onBuyElfData += onBuyElfData;

				if( pElfDataList[i].Level > 0 && pElfDataList[i].Index != 3 )
				{
					createElfUnit( pElfDataList[i] );
				}
			}
		}

		private void onBuyElfData( ElfData pElfData )
		{
			if( pElfData.Index == 3 ) { return; }

			// 레벨은 1이 되었을때만 체크
			if( pElfData.Level > 1 ) { return; }

			ElfUnit pElfUnit = createElfUnit( pElfData );

			// The message is dispatched with the new unit as sender and no receiver.
			MessageDispatcher.getInstance().dispatchMessage( pElfUnit, null, E_MESSAGETYPE.E_CURRENT_CHAPTER_MERCENARY, 0, null );
		}

		public ElfUnit createElfUnit( ElfData pElfData )
		{
			ElfUnit pElfUnit = MonoBehaviour.Instantiate( Resources.Load<ElfUnit>( "Prefabs/game/unit/ElfUnit" ) );

			pElfUnit.transform.SetParent( m_pParent );
			pElfUnit.transform.localScale = new Vector3( 1, 1, 1 );
			// New units start at local (-3, 1.8, 1) under the parent at unit scale, until setFloor
			// moves them.
			pElfUnit.transform.localPosition = new Vector3( -3, 1.8f, 1);

			// The data is set before the leader, so setData runs while the unit has no leader
			// reference.
			pElfUnit.setData( pElfData );
			pElfUnit.setLeader( m_pLeaderUnit );

			m_pElfUnit.Add(pElfUnit);

			return pElfUnit;
		}

        public void startStage(MapData pMapData)
        {
            if (m_pElfUnit == null) { return; }

            for (int i = 0; i < m_pElfUnit.Count; i++)
            {
                m_pElfUnit[i].setFloor( pMapData, true );
            }

        }


        /// <param name="fElapsed"></param>
        public void action ( float fElapsed )
		{
			if( m_pElfUnit == null ) { return; }

			for( int i=0; i<m_pElfUnit.Count; i++ )
			{
				m_pElfUnit[i].action(fElapsed);
			}
		}

		public void remove()
		{
			unsubscribeElfData();

			if( m_pElfUnit != null )
			{
				for( int i=0; i<m_pElfUnit.Count; i++ )
				{
					// Null entries are skipped, and each unit destroys its own game object.
					if( m_pElfUnit[i] != null ) { m_pElfUnit[i].remove(); }
				}
				m_pElfUnit.Clear();
				m_pElfUnit = null;
			}
			m_pParent = null;

			m_pLeaderUnit = null;
		}

		private void unsubscribeElfData()
		{
			if( m_pElfDataList == null ) { return; }

			for( int i=0; i<m_pElfDataList.Count; i++ )
			{
				m_pElfDataList[i].onBuyElfData -= onBuyElfData;
			}
			m_pElfDataList = null;
		}
	}
}
