/*
 * Presents one hero skill as a button. setData binds a HeroSkillData and shows either the lock or
 * the unlocked look, and the learn event updates that look when the skill opens. Each frame,
 * action forwards press and release near the icon as tip show and hide callbacks, advances the
 * skill's timers, and then draws one of three states: active (green remaining time and a pulsing
 * effect), cooldown (yellow remaining time and a fill overlay), or idle (cleared). useSkill asks
 * the data to fire unless the skill is already active or cooling down.
 */
using RenleZa;
using UnityEngine;

using UnityEngine.UI;
using com.alrivex.battlecat.data;
using UnityEngine.Purchasing;
using com.alrivex.battlecat;
using UnityEngine.EventSystems;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using LitJson;
using System;


namespace com.alrivex.battlecat.ui.menu {
    public class UISkillButton : MonoBehaviour  {
      public Image m_SkillIcon;
      public Image m_LockIcon;
      public Image m_FillImage;
      public Image m_EffectImage;
      public Button m_Button;
      
      public Text m_TfText;

      public onSetForceTip onSetForceTip;
      public onEndForceTip onEndForceTip;

      private HeroSkillData m_pHeroSkillData;

      // effect
      private bool m_bActive = false;
      private bool m_bCoolTime = false;
      private bool m_bPressButton = false;
      /// <summary>
      /// Alpha change per frame for the effect pulse; its sign flips at the 0.5 and 1.0 bounds.
      /// </summary>
      private float m_fVy = 1.0f;

      public void setData( HeroSkillData pSkillData ) {
        m_pHeroSkillData = pSkillData;
        // The handler is added on every setData and removed in remove(), so calling setData
        // again without remove() stacks handlers.
        m_pHeroSkillData.onLearnHeroSkillData += new onLearnHeroSkillData( onLearnHeroSkillData );
        m_SkillIcon.sprite = SpriteManager.instance.getSkillSprite( (E_SKILL_SPRITE)m_pHeroSkillData.Index );
        m_FillImage.fillAmount = 0.0f;
        m_TfText.text = string.Empty;
        if( !m_pHeroSkillData.isOpenSkill ) {
            deactiveSkill();
        }else {
            activeSkill();
        }
      }


      private void activeSkill() {
            m_LockIcon.gameObject.SetActive( false );
            m_FillImage.fillAmount = 0.0f;
      }

      /// <summary>
      /// A locked skill shows the lock icon with a full fill overlay. Unlocking hides the lock and
      /// empties the fill.
      /// </summary>
      private void deactiveSkill() {
            m_LockIcon.gameObject.SetActive( true );
            m_FillImage.fillAmount = 1.0f;
      }

      /// <summary>
      /// The argument is ignored; the state is re-read from the bound m_pHeroSkillData.
      /// </summary>
      private void onLearnHeroSkillData( HeroSkillData pSkillData ) {
        if( !m_pHeroSkillData.isOpenSkill ) {
            deactiveSkill();
        }else {
            activeSkill();
        }
      }

      public void useSkill() {
        if( m_pHeroSkillData.isActiveSkill ) {
            return;
        }
        if( m_pHeroSkillData.isCoolTime ) {
            return;
        }

        m_pHeroSkillData.useSkill();
      }

      public void action(float fElapsed) {

        if(m_pHeroSkillData == null) return;
        // Locked skills return here, so their data is not updated and they show no tip.
        if( !m_pHeroSkillData.isOpenSkill ) return;

        if(Input.GetMouseButtonDown(0) && !m_bPressButton) {
            Vector3 m = Input.mousePosition;
            Vector3 p = m_SkillIcon.transform.position;
            // The hit test is a 100 by 100 square centred on the icon, with strict bounds. With
            // the icon at (200,100), a press at (240,140) is inside, while one at (250,100) is
            // outside. Release anywhere ends the tip.
            if(p.x - 50 < m.x && p.x + 50> m.x && p.y - 50 < m.y && p.y + 50 > m.y) {
                if(onSetForceTip != null) {
                    onSetForceTip(m_pHeroSkillData.Desc);
                }
                m_bPressButton = true;
            }
        } else if(Input.GetMouseButtonUp(0) && m_bPressButton) {
            if(onEndForceTip != null) {
                onEndForceTip();
            }
            m_bPressButton = false;
        }

        m_pHeroSkillData.update( fElapsed );

        if( m_pHeroSkillData.isActiveSkill ) {
            //effect
            m_TfText.text = m_pHeroSkillData.getRemainEndSkillTime();

            if(!m_bActive) {
                m_TfText.color =  new Color(78.0f/255.0f, 254.0f/255.0f, 0.0f/255.0f);
                m_bActive = true;
                m_bCoolTime = false;
                m_EffectImage.gameObject.SetActive(true);
                // Starting at a negative speed makes the effect fade out first.
                m_fVy = -0.02f;
            }

            Color c = m_EffectImage.color;
            c.a += m_fVy;
            m_EffectImage.color = c;

            // Steps are per frame, not scaled by fElapsed. From alpha 1.0 it takes about 25 frames
            // at 0.02 to reach 0.5, and then it rises again.
            if(c.a <= 0.5f) {
                m_fVy = 0.02f;
            } else if(c.a >= 1.0f) {
                m_fVy = -0.02f;
            }
            return;
        }
        else if( m_pHeroSkillData.isCoolTime ) {
            m_TfText.text = m_pHeroSkillData.getRemainCoolTime();
            // The fill overlay follows the skill's remaining cooldown rate.
            m_FillImage.fillAmount = m_pHeroSkillData.getRemainCoolTimeRate();

            if(!m_bCoolTime) {
                m_TfText.color =  new Color(255.0f/255.0f, 255.0f/255.0f, 5.0f/255.0f);
                m_bActive = false;
                m_bCoolTime = true;
                m_EffectImage.gameObject.SetActive(false);
            }
            return;
        } else if(!m_pHeroSkillData.isActiveSkill && !m_pHeroSkillData.isCoolTime) {
            m_EffectImage.gameObject.SetActive(false);
        }

        // Idle state: the fill and text are cleared and both flags are reset, so the next active
        // or cooldown entry reruns its setup.
        m_FillImage.fillAmount = 0.0f;
        m_TfText.text = string.Empty;
        m_bActive = false;
        m_bCoolTime = false;
      }

      public void remove() {
        if( m_pHeroSkillData != null ) {
            // A newly created delegate for the same target and method is equal to the one added,
            // so this removes one subscription.
            m_pHeroSkillData.onLearnHeroSkillData -= new onLearnHeroSkillData( onLearnHeroSkillData );
        }
        m_pHeroSkillData = null;
      }
      
    }
}
