/*
 * Shows the gold amount formatted by NumericalFormatter and refreshes it on onUpdateGold. remove()
 * is the only place in this class that detaches the handler.
 */
namespace com.alrivex.battlecat.ui
{
    using com.alrivex.battlecat.data;
    using RenleZa;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIGoldView : MonoBehaviour
    {
        public Text m_Value;

        public void Awake()
        {
            this.m_Value.text = NumericalFormatter.Format(GameDataManager.getInstance().Gold);
            GameDataManager.getInstance().onUpdateGold += new onUpdateGold(this.onUpdataGold);
        }

        public void onUpdataGold()
        {
            this.m_Value.text = NumericalFormatter.Format(GameDataManager.getInstance().Gold);
        }

        public void remove()
        {
            GameDataManager.getInstance().onUpdateGold -= new onUpdateGold(this.onUpdataGold);
        }
    }
}
