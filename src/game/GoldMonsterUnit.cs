/*
 * Drives a gold monster drawn at half scale. Each hit swaps in a damage sprite and knocks the
 * sprite back, and the attack state eases it home and restores the idle sprite. Death plays a
 * short bouncing fall. Health, state, bounce force, bounce count and both callbacks are inherited
 * from MonsterUnit. Death dispatches E_DEAD_MONSTER and fires onDieMonsterUnit at once, while
 * onRemoveMonsterUnit fires only after the third landing of the bounce.
 */
using com.alrivex.battlecat.data;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class GoldMonsterUnit : MonsterUnit
    {
        public SpriteRenderer m_SpriteRenderer;
        public Sprite m_IdelSprite;
        public Sprite m_DamageSprite;

        private int m_nEffectIndex;

        /// <summary>
        /// True while the idle sprite is shown, so Attack swaps sprites once per hit rather than
        /// every frame.
        /// </summary>
        private bool m_bIdleSprite;
        
        public GoldMonsterUnit()
            : base()
        {
        }

        public override void setData(MonsterData pMonsterData, HeroUnit pLeaderUnit)
        {
            base.setData(pMonsterData, pLeaderUnit);
            
            gameObject.SetActive(true);

            m_eMonsterState = E_MONSTER_STATE.E_ATTACK;
            // Resets the picture, since the object may still show the damage sprite from an
            // earlier fight.
            m_SpriteRenderer.sprite = m_IdelSprite;
            m_bIdleSprite = true;
        }

        public override void recoverHp()
        {
            m_dHp = m_dMaxHp;
            
            // Restores health only; the sprite, its position and the state are left as they are.
            m_nEffectIndex = 0;
        }

        public override void rightMove()
        {
            // Half size, mirrored on x to face the other way.
            transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
        }

        public override void leftMove()
        {
            transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }

        public override void damage(double dHp)
        {
            // Zero damage is ignored entirely, with no sprite swap and no knock-back.
            if (dHp == 0f)
            {
                return;
            }

            // Hits after death are ignored so the death path runs only once.
            if (m_dHp <= 0d)
            {
                return;
            }

            m_dHp -= dHp;
            
            // Knock-back happens only once the sprite is back within 0.3. Repeated hits during a
            // recoil just keep the damage sprite showing.
            if (m_SpriteRenderer.transform.localPosition.x < 0.3f)
            {
                m_SpriteRenderer.transform.localPosition = new Vector3(0.4f, 0.65f, 0);
            }

            m_SpriteRenderer.sprite = m_DamageSprite;
            m_bIdleSprite = false;

            if (m_dHp <= 0f)
            {
                m_dHp = 0f;

                m_eMonsterState = E_MONSTER_STATE.E_DIE;
                
                // Resets the bounce counter and gives Die an upward push of 2.5.
                m_nDieIndex = 0;
                m_fForce = 2.5f;

                message.MessageDispatcher.getInstance().dispatchMessage(this, null, message.E_MESSAGETYPE.E_DEAD_MONSTER, 0f);

                if (onDieMonsterUnit != null)
                {
                    onDieMonsterUnit(this);

                    onDieMonsterUnit = null;
                }
            }
        }

        public override void action(float fElapsed)
        {
            Attack(fElapsed);
            Die(fElapsed);
        }

        private void Idle(float fElapsed)
        {

        }

        private void Attack(float fElapsed)
        {
            if (m_eMonsterState != E_MONSTER_STATE.E_ATTACK)
            {
                return;
            }

            m_SpriteRenderer.transform.localPosition = Vector3.Lerp(m_SpriteRenderer.transform.localPosition, new Vector3(0.2f, 0.65f, 0f), fElapsed * 5);

            // Swaps back once the sprite passes x 0.3. From 0.4 at fElapsed 0.02, the gap to 0.2
            // shrinks by a tenth each frame, so x drops below 0.3 on the seventh frame.
            if (m_SpriteRenderer.transform.localPosition.x < 0.3f && m_bIdleSprite == false)
            {
                m_SpriteRenderer.sprite = m_IdelSprite;
                m_bIdleSprite = true;
            }
        }

        private void Die(float fElapsed)
        {
            if (m_eMonsterState != E_MONSTER_STATE.E_DIE)
            {
                return;
            }

            Vector3 vFrom = m_SpriteRenderer.transform.localPosition;

            vFrom.x += 1f * fElapsed;
            // The sprite drifts right one unit per second, while m_fForce acts as its vertical
            // speed, doubled here.
            vFrom.y += m_fForce * fElapsed * 2;

            // On landing at the floor y 0.65 the speed flips and halves, so a fall at -1.0
            // rebounds at 0.5. The landing is counted.
            if (vFrom.y <= 0.65f)
            {
                m_fForce *= -0.5f;
                vFrom.y = 0.65f;

                m_nDieIndex++;
            }

            m_SpriteRenderer.transform.localPosition = vFrom;

            // Gravity subtracts a fixed 0.2 on each call, independent of fElapsed.
            m_fForce -= 0.2f;

            // After the third landing the unit enters E_REMOVE, and the remove callback fires once
            // and is then cleared.
            if (m_nDieIndex > 2)
            {
                m_eMonsterState = E_MONSTER_STATE.E_REMOVE;

                m_nDieIndex = 0;

                if (onRemoveMonsterUnit != null)
                {
                    onRemoveMonsterUnit(this);
                    onRemoveMonsterUnit = null;
                }
            }
        }

        public override void Remove()
        {
            // Only hides the object; setData makes it active again.
            gameObject.SetActive(false);
        }
    }
}
