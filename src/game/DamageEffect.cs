/*
 * Floating normal-damage number with the same animation as the critical effect; only its effect
 * type differs. init formats the value, shifts x by up to 20 either way, resets alpha and scale
 * and starts phase 0. action grows the scale for 0.1 s, then raises and fades the text and calls
 * onRemoveEffect once alpha reaches zero.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
    public class DamageEffect : GameEffectUnit
    {
        public UnityEngine.UI.Text m_TfDamage;
        private Vector3 m_vOrinPosition;
        private int m_nAnimationIndex;
        private float m_fWaitTimer;
        public DamageEffect()
        {
        }
        private void Awake()
        {
            m_eEffectType = E_EFFECT_TYPE.E_NORMAL_DAMAGE;
            m_bGameUI = false;
        }


        public override void init(Vector3 vPosition, double dValue = 0.0d)
        {
            m_TfDamage.text = RenleZa.NumericalFormatter.Format(dValue);
            m_vOrinPosition = vPosition;
            vPosition.x = vPosition.x + Random.Range(-20, 20f);
            Color fColor = m_TfDamage.color;
            fColor.a = 1f;
            m_TfDamage.color = fColor;
            this.transform.localPosition = vPosition;
            this.gameObject.SetActive(true);
            this.transform.localScale = new Vector3(1, 1, 1);
            m_nAnimationIndex = 0;
            m_fWaitTimer = 0.1f;
        }
        /// <summary>
        /// At 60 frames per second, phase 0 lasts about 6 frames and the fade about 12 (alpha 1 ÷ 5
        /// per second = 0.2 s).
        /// </summary>
        public override void action(float fElapsed)
        {
            if (m_nAnimationIndex == 0)
            {
                Vector3 fScale = this.transform.localScale;
                fScale.x += 2f * fElapsed;
                fScale.y += 2f * fElapsed;
                this.transform.localScale = fScale;
                m_fWaitTimer -= fElapsed;
                if (m_fWaitTimer <= 0f)
                {
                    m_nAnimationIndex = 1;
                }
                return;
            }
            Vector3 vPosition = this.transform.localPosition;
            vPosition.y += 500f * fElapsed;
            this.transform.localPosition = vPosition;
            Color pColor = m_TfDamage.color;
            pColor.a -= 5f * fElapsed;
            m_TfDamage.color = pColor;
            if (pColor.a <= 0f)
            {
                if (this.onRemoveEffect != null)
                    this.onRemoveEffect(this);
            }
        }
        /// <summary>
        /// Deactivates the object and clears the callback, leaving it for reuse by another init.
        /// </summary>
        public override void remove()
        {
            this.gameObject.SetActive(false);
            this.onRemoveEffect = null;
        }
    }
}
