/*
 * Drives a castle-type monster that never moves. setData picks its sprite and starts it in the
 * attack state. damage subtracts hit points and lights more fire effects as health falls, and each
 * hit knocks the sprite right so that Attack or Die can lerp it back into a recoil shake. At zero
 * health it switches to the die state, dispatches E_DEAD_MONSTER and fires onDieMonsterUnit once.
 * recoverHp turns the fires off again so the health bands can trigger anew.
 */
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game.unit;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class CastleUnit : MonsterUnit
    {
        public GameObject[] m_FireEffect;
        public SpriteRenderer m_SpriteRenderer;

        /// <summary>
        /// How many fire effects are lit: 0, 2, 3 or 4. It only rises between resets, so each
        /// health band lights its effects just once.
        /// </summary>
        private int m_nEffectIndex;
        public CastleUnit()
            : base()
        { }

        public override void setData(MonsterData pMonsterData, HeroUnit pLeaderUnit)
        {
            base.setData(pMonsterData, pLeaderUnit);

            // Starts with every fire hidden, since the object may still show fires from an earlier
            // fight.
            for (int i = 0; i < m_FireEffect.Length; i++)
            {
                m_FireEffect[i].gameObject.SetActive(false);
            }

            // ResourceIndex is cast straight to E_CASTLE to choose the castle picture.
            m_SpriteRenderer.sprite = SpriteManager.instance.getCastleSprite((E_CASTLE)pMonsterData.ResourceIndex);

            gameObject.SetActive(true);

            // A castle has no idle or move phase, so it starts in the attack state and action
            // begins easing the sprite at once.
            m_eMonsterState = E_MONSTER_STATE.E_ATTACK;
        }

        public override void recoverHp()
        {
            m_dHp = m_dMaxHp;

            for (int i = 0; i < m_FireEffect.Length; i++)
            {
                m_FireEffect[i].gameObject.SetActive(false);
            }

            m_nEffectIndex = 0;
        }

        public override void rightMove()
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        public override void leftMove()
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public override void damage(double dHp)
        {
            // Zero damage changes nothing, not even the recoil.
            if (dHp == 0f)
            {
                return;
            }

            // A castle already at zero ignores further hits, so the death message and callback go
            // out only once.
            if (m_dHp <= 0d)
            {
                return;
            }

            m_dHp -= dHp;

            if (m_dHp <= 0)
            {
                // At or below zero only the first effect is switched on; any fires already lit
                // stay as they are.
                m_FireEffect[0].gameObject.SetActive(true);
            }
            else if (m_dHp < m_dMaxHp * 0.2)
            {
                // Bands are checked from lowest health upward. With max 1000, health 700 lights 2
                // fires, 400 lights 3 and 150 lights 4. The index check skips relighting on later
                // hits in the same band. This band lights indices 0 to 3, so at least four effects
                // must be assigned.
                if (m_nEffectIndex != 4)
                {
                    m_nEffectIndex = 4;

                    for (int i = 0; i < m_nEffectIndex; i++)
                    {
                        m_FireEffect[i].gameObject.SetActive(true);
                    }
                }
            }
            else if (m_dHp < m_dMaxHp * 0.5f)
            {
                if (m_nEffectIndex != 3)
                {
                    m_nEffectIndex = 3;

                    for (int i = 0; i < m_nEffectIndex; i++)
                    {
                        m_FireEffect[i].gameObject.SetActive(true);
                    }
                }
            }
            else if (m_dHp < m_dMaxHp * 0.75f)
            {
                if (m_nEffectIndex != 2)
                {
                    m_nEffectIndex = 2;

                    for (int i = 0; i < m_nEffectIndex; i++)
                    {
                        m_FireEffect[i].gameObject.SetActive(true);
                    }
                }
            }

            // Recoil: once the sprite has eased back near its rest x, a hit knocks it out to 0.4,
            // and Attack then pulls it back toward 0.1.
            if (m_SpriteRenderer.transform.localPosition.x < 0.15f)
            {
                m_SpriteRenderer.transform.localPosition = new Vector3(0.4f, 1.26f, 0);
            }   

            if (m_dHp <= 0f)
            {
                m_dHp = 0f;

                m_eMonsterState = E_MONSTER_STATE.E_DIE;

                message.MessageDispatcher.getInstance().dispatchMessage(this, null, message.E_MESSAGETYPE.E_DEAD_MONSTER, 0f);

                if (onDieMonsterUnit != null)
                {
                    onDieMonsterUnit(this);

                    // Cleared after use so the death callback cannot fire twice.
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

            // Each frame the sprite moves fElapsed*5 of the remaining gap. At fElapsed 0.02, x
            // goes 0.4, 0.37, 0.343 and on toward 0.1, soon dropping below 0.15 so the next hit
            // can recoil again. Lerp clamps t, so a frame of 0.2 s or longer snaps straight to
            // rest.
            m_SpriteRenderer.transform.localPosition = Vector3.Lerp(m_SpriteRenderer.transform.localPosition, new Vector3(0.1f, 1.26f, 0f), fElapsed * 5);
        }

        private void Die(float fElapsed)
        {
            if (m_eMonsterState != E_MONSTER_STATE.E_DIE)
            {
                return;
            }

            // A dead castle keeps easing its sprite back but never leaves the die state or raises
            // a remove callback.
            m_SpriteRenderer.transform.localPosition = Vector3.Lerp(m_SpriteRenderer.transform.localPosition, new Vector3(0.1f, 1.26f, 0f), fElapsed * 5);
        }

        public override void Remove()
        {
            // Only hides the object; setData makes it active again.
            gameObject.SetActive(false);
        }
    }
}
