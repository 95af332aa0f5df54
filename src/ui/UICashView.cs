/*
 * Shows the cash amount as plain text and refreshes it whenever GameDataManager raises
 * onUpdateCash. remove() is the only place in this class that detaches the handler, so it must be
 * called before the view goes away.
 */
namespace com.alrivex.battlecat.ui
{
    using com.alrivex.battlecat.data;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class UICashView : MonoBehaviour
    {
        public Text m_Value;

        private void Awake()
        {
            this.m_Value.text = GameDataManager.getInstance().Cash.ToString();
            GameDataManager.getInstance().onUpdateCash += new onUpdateCash(this.onUpdataCash);
        }

        public void onUpdataCash()
        {
            this.m_Value.text = GameDataManager.getInstance().Cash.ToString();
        }

        public void remove()
        {
            GameDataManager.getInstance().onUpdateCash -= new onUpdateCash(this.onUpdataCash);
        }
    }
}
