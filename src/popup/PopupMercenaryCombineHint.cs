/*
 * Runs the combination hint panel for a three-by-three mercenary grid. setData copies the grid's
 * mercenary indices, hides the select buttons for lines whose combination is already active,
 * updates the hint counter and leaves the whole panel hidden. useHint spends one hint, saves, and
 * shows the panel with its line choices. Each line button collects three grid cells, in row or
 * column order, and passes them to onClickSelectHint. That method asks the combine manager for a
 * hint string and shows it.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using UnityEngine.UI;
using System.Text;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryCombineHint : MonoBehaviour
    {
        public GameObject m_HintSelectButtonContainer;
        public Button[] m_HintSelectButtonList;
        public GameObject m_HintResultView;

        public Text m_TfHintResult;
        public Text m_TfHintCount;

        private MercenaryCombineManager m_pMercenaryCombineManager = null;
        /// <summary>
        /// Grid positions 0 to 8 in row order; each holds a mercenary index, or -1 for an empty
        /// position.
        /// </summary>
        private int[] m_pJoinList = new int[9];

        public void setData()
        {
            this.m_HintSelectButtonContainer.gameObject.SetActive(false);
            this.m_HintResultView.gameObject.SetActive(false);

            m_pMercenaryCombineManager = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager;

            // Shows every line button again before the checks below hide the ones already solved.
            for (int i = 0; i < this.m_HintSelectButtonList.Length; i++)
            {
                m_HintSelectButtonList[i].gameObject.SetActive(true);
            }

            // JoinList must have no more than nine entries, since the copy target holds exactly
            // nine.
            for (int i = 0; i < GameDataManager.getInstance().mercenaryDataManager.JoinList.Length; i++)
            {
                if (GameDataManager.getInstance().mercenaryDataManager.JoinList[i] == null)
                {
                    this.m_pJoinList[i] = -1;
                }
                else
                {
                    this.m_pJoinList[i] = GameDataManager.getInstance().mercenaryDataManager.JoinList[i].index;
                }
            }

            for (int i = 0; i < m_pMercenaryCombineManager.ActiveCombineList.Count; i++)
            {
                // The first CombineList value is read as the line's starting cell: type 4 with
                // start 0, 3 or 6 hides button 0, 1 or 2, and type 5 with start 0, 1 or 2 hides
                // button 3, 4 or 5. Other values and other types hide nothing.
                if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineType == 4)
                {
                    if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 0)
                    {
                        m_HintSelectButtonList[0].gameObject.SetActive(false);
                    }
                    else if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 3)
                    {
                        m_HintSelectButtonList[1].gameObject.SetActive(false);
                    }
                    else if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 6)
                    {
                        m_HintSelectButtonList[2].gameObject.SetActive(false);
                    }
                }
                else if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineType == 5)
                {
                    if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 0)
                    {
                        m_HintSelectButtonList[3].gameObject.SetActive(false);
                    }
                    else if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 1)
                    {
                        m_HintSelectButtonList[4].gameObject.SetActive(false);
                    }
                    else if (m_pMercenaryCombineManager.ActiveCombineList[i].CombineList[0] == 2)
                    {
                        m_HintSelectButtonList[5].gameObject.SetActive(false);
                    }
                }
            }

            setHintCount();

            // Ends by deactivating this object, so the panel is hidden until useHint shows it.
            onClickCloseHintView();
        }

        private void setHintCount()
        {
            StringBuilder sb = new StringBuilder();

            int nHintCount = LocalServer.getInstance().getLocalCombineManager.nHintCount;

            // Zero or a negative count shows a fixed prompt; otherwise the label ends with the
            // count out of five, for example 3 gives "(3/5)".
            if (nHintCount <= 0)
            {
                this.m_TfHintCount.text = "광고시청 후 힌트보";
            }
            else
            {
                sb.Append("힌트보기 (").Append(nHintCount.ToString()).Append("/5)");
                this.m_TfHintCount.text = sb.ToString();
            }
        }

        public void useHint()
        {
            Debug.Log("asdfasdfsd");
            // The decremented count is saved at once, and the label is refreshed from the saved
            // value.
            LocalServer.getInstance().getLocalCombineManager.nHintCount--;
            LocalServer.getInstance().saveCombineData();

            setHintCount();
            this.gameObject.SetActive(true);
            this.m_HintSelectButtonContainer.gameObject.SetActive(true);
        }

        public void onViewSelectButton()
        {
            this.m_HintSelectButtonContainer.gameObject.SetActive(true);
        }

        public void onClickSelectHorizon01()
        {
            // Row lines take consecutive cells (0,1,2), (3,4,5) and (6,7,8); the column handlers
            // below take cells three apart, for example (0,3,6). Empty cells go through as -1.
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[0];
            pMercenaryList[1] = this.m_pJoinList[1];
            pMercenaryList[2] = this.m_pJoinList[2];

            onClickSelectHint(E_COMBINE_TYPE.E_HORIZON_0, pMercenaryList);
        }

        public void onClickSelectHorizon02()
        {
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[3];
            pMercenaryList[1] = this.m_pJoinList[4];
            pMercenaryList[2] = this.m_pJoinList[5];

            this.onClickSelectHint(E_COMBINE_TYPE.E_HORIZON_1, pMercenaryList);
        }

        public void onClickSelectHorizon03()
        {
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[6];
            pMercenaryList[1] = this.m_pJoinList[7];
            pMercenaryList[2] = this.m_pJoinList[8];

            this.onClickSelectHint(E_COMBINE_TYPE.E_HORIZON_2, pMercenaryList);
        }

        public void onClickVertical01()
        {
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[0];
            pMercenaryList[1] = this.m_pJoinList[3];
            pMercenaryList[2] = this.m_pJoinList[6];

            this.onClickSelectHint(E_COMBINE_TYPE.E_VERTICAL_0, pMercenaryList);
        }

        public void onClickVertical02()
        {
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[1];
            pMercenaryList[1] = this.m_pJoinList[4];
            pMercenaryList[2] = this.m_pJoinList[7];

            this.onClickSelectHint(E_COMBINE_TYPE.E_VERTICAL_1, pMercenaryList);
        }

        public void onClickVertical03()
        {
            int[] pMercenaryList = new int[3];
            pMercenaryList[0] = this.m_pJoinList[2];
            pMercenaryList[1] = this.m_pJoinList[5];
            pMercenaryList[2] = this.m_pJoinList[8];

            this.onClickSelectHint(E_COMBINE_TYPE.E_VERTICAL_2, pMercenaryList);
        }

        public void onClickSelectHint(E_COMBINE_TYPE eCombineType, int[] pMercenaryList)
        {
            this.m_HintSelectButtonContainer.gameObject.SetActive(false);

            // The returned string is shown as is, with no localization lookup.
            string sTextKey = this.m_pMercenaryCombineManager.getCombineDataHintToNumberBaseballGame(eCombineType, pMercenaryList);

            this.m_TfHintResult.text = sTextKey;
            this.m_HintResultView.gameObject.SetActive(true);
        }

        public void onClickCloseHintView()
        {
            this.gameObject.SetActive(false);
            this.m_HintResultView.gameObject.SetActive(false);
        }

        public new void remove()
        {
        }
    }
}
