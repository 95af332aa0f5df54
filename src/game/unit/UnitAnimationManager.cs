/*
 * Shows one character animation at a time from the full character table, with its name in a text
 * label. init builds a CharacterData for every table row and sizes a cache with one slot per row,
 * so it must run before any other call. createUnit(nIndex) instantiates and initializes a unit on
 * first use and returns the cached one afterward. changeUnit hides the current unit, shows the
 * chosen one in its move motion and updates the label. update and the motion methods act only on
 * the current unit and do nothing while none is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.game.unit
{
	public class UnitAnimationManager : MonoBehaviour 
	{
		// 캐럭터 데이터 리스트
        private List<CharacterData> m_pCharDataList;

        private UnitAnimation[] m_pCharList;
        private UnitAnimation m_pCurrentChar;

        private int m_nCurrentIndex;

        public Text m_TfName;

		public void init()
		{
			// Starting at -1 makes the first changeUnit() call show index 0.
			m_nCurrentIndex = -1;

			m_pCharDataList = new List<CharacterData>();
			for(int i=0; i<DataTableManager.getInstance().dataTable.Character.Length; i++)
            {
                CharacterData pCharData = new CharacterData();
				pCharData.setTable( DataTableManager.getInstance().dataTable.Character[i] );
				m_pCharDataList.Add( pCharData );
			}

            m_pCharList = new UnitAnimation[m_pCharDataList.Count];
		}

        public UnitAnimation createUnit(int nIndex)
		{
			// Indexes past the end return null, and a negative index throws on the array access
			// below.
			if( nIndex >= m_pCharDataList.Count ) { return null; }

            if (m_pCharList[nIndex] != null) { return m_pCharList[nIndex]; }

            UnitAnimation pUnit = createUnit();
            pUnit.init(m_pCharDataList[nIndex], false);

            m_pCharList[nIndex] = pUnit;

            return pUnit;
        }

		public UnitAnimation createUnit()
        {
            // Units made here are parented at the manager's origin but not initialized; only the
            // indexed overload calls init and caches them.
            UnitAnimation pUnit = Instantiate(Resources.Load<UnitAnimation>("Prefabs/Unit"));
			pUnit.transform.SetParent( this.transform );
			pUnit.transform.localPosition = new Vector3( 0, 0, 0);
            return pUnit;
        }

        public void update ()
		{
			if( m_pCurrentChar == null ) { return ; }

            // The current unit advances by Time.deltaTime, not by an elapsed time passed in.
            m_pCurrentChar.update(Time.deltaTime);
        }

        public void changeUnit(int nIndex)
        {
            m_nCurrentIndex = nIndex;
            if (m_pCurrentChar != null) { m_pCurrentChar.gameObject.SetActive(false); }

            // The index must lie within the list, because the result is used without a null check.
            m_pCurrentChar = createUnit(m_nCurrentIndex);
            m_pCurrentChar.gameObject.SetActive(true);
            m_pCurrentChar.aniMoveMotion();

            m_TfName.text = m_pCharDataList[m_nCurrentIndex].Name;
        }

        public void changeUnit()
        {
            m_nCurrentIndex++;
            // Wraps around to the first character: with 5 entries, index 4 advances to 5 and
            // resets to 0.
            if (m_nCurrentIndex >= m_pCharDataList.Count) { m_nCurrentIndex = 0; }
            if (m_pCurrentChar != null) { m_pCurrentChar.gameObject.SetActive(false); }

            m_pCurrentChar = createUnit(m_nCurrentIndex);
            m_pCurrentChar.gameObject.SetActive(true);
            m_pCurrentChar.aniMoveMotion();

            m_TfName.text = m_pCharDataList[m_nCurrentIndex].Name;
        }

        public void aniMoveMotion()
        {
            if (m_pCurrentChar == null) { return; }
            m_pCurrentChar.aniMoveMotion();
        }

        public void aniIdleMotion()
        {
            if (m_pCurrentChar == null) { return; }
            m_pCurrentChar.aniIdleMotion();
        }

        public void aniAttackMotion()
        {
            if (m_pCurrentChar == null) { return; }
            m_pCurrentChar.aniAttackMotion();
        }

        public void aniDamageMotion()
        {
            if (m_pCurrentChar == null) { return; }
            m_pCurrentChar.aniDamageMotion();
        }

		public List<CharacterData> list
		{
			get{ return m_pCharDataList; }
		}

        public void remove()
        {
        }

        public int Frame()
        {
            if (m_pCurrentChar == null) { return 0; }

            return m_pCurrentChar.Frame();
        }
    }
}
