/*
 * Animates one coin flying from a start point toward a collection point at (0, 92), turning at
 * most 10 degrees per step toward it. init gives the coin a random speed, a random launch
 * direction and a start delay. The owner calls action each frame, and the coin hides itself once
 * it reaches the collection height.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.popup
{
	public class PopupSpinGoldSlot : MonoBehaviour {
        Vector3 m_vGoldPosition = new Vector3(0, 92, 0);
        float m_fWaitTimer = 0;
        
        Vector3 m_vMoveDir;
        float m_fRad;
        float m_fLimitCos;
        float m_fLimitSin;
        float m_fSpeed;
        bool m_bAnimation = false;
        float m_fTimer = 0;

        public void init(Vector3 vPosition, float fTime)
        {
            m_fWaitTimer = Random.Range(0.0f, 0.1f);

            // The cosine and sine of 10 degrees, used to rotate the velocity by one turn step
            // either way.
            m_fRad = 10 * Mathf.Deg2Rad;
            m_fLimitCos = Mathf.Cos(m_fRad);
            m_fLimitSin = Mathf.Sin(m_fRad);

            transform.localScale = new Vector3(1, 1, 1);
            m_fSpeed = Random.Range(600f, 900f);
            // The launch angle spans -30 to 210 degrees, covering the upper half plus 30 degrees
            // below each side.
            float fRad = Mathf.Deg2Rad * Random.Range(-30f, 210f);
            m_vMoveDir = new Vector3(Mathf.Cos(fRad), Mathf.Sin(fRad)) * m_fSpeed;
            transform.localPosition = vPosition;
            m_fTimer = fTime;
            m_bAnimation = true;
        }

        public void action(float fElapsed)
        {
            if(!m_bAnimation)
            {
                return;
            }

            // The coin waits out the delay from init before it moves, and the object is activated
            // only once that delay ends.
            if(m_fTimer > 0)
            {
                m_fTimer -= fElapsed;
                return;
            }

            gameObject.SetActive(true);
            float fMoveX = m_vMoveDir.x;
            float fMoveY = m_vMoveDir.y;

            float fDirX, fDirY;
            // The desired velocity points straight at the collection point at the coin's speed; if
            // the coin sits exactly on that point, straight up is used instead.
            float fX = m_vGoldPosition.x - transform.localPosition.x;
            float fY = m_vGoldPosition.y - transform.localPosition.y;
            float fLength = Mathf.Sqrt(fX*fX + fY*fY);
            if(fLength > 0)
            {
                fDirX = fX / fLength * m_fSpeed;
                fDirY = fY / fLength * m_fSpeed;
            }else{
                fDirX = 0;
                fDirY = m_fSpeed;
            }

            // This is the current velocity rotated 10 degrees counter-clockwise; the rotation
            // keeps its length equal to the speed.
            float fLeftLimitX = m_fLimitCos * fMoveX - m_fLimitSin * fMoveY;
            float fLeftLimitY = m_fLimitSin * fMoveX + m_fLimitCos * fMoveY;

            // 내적
            if(fMoveX * fDirX + fMoveY * fDirY >= fMoveX * fLeftLimitX + fMoveY * fLeftLimitY)
            {
                // Both vectors have the speed as their length, so comparing dot products compares
                // angles, and a target within 10 degrees is taken exactly.
                m_vMoveDir.x = fDirX;
                m_vMoveDir.y = fDirY;
            }else{
                float fRightLimitX = m_fLimitCos * fMoveX + m_fLimitSin * fMoveY;
                float fRightLimitY = -m_fLimitSin * fMoveX + m_fLimitCos * fMoveY;

                // Otherwise the coin turns a full 10 degrees toward whichever side points more
                // toward the target.
                if(fX * fLeftLimitX + fY * fLeftLimitY >= fX * fRightLimitX + fY * fRightLimitY)
                {
                    m_vMoveDir.x = fLeftLimitX;
                    m_vMoveDir.y = fLeftLimitY;
                }else{
                    m_vMoveDir.x = fRightLimitX;
                    m_vMoveDir.y = fRightLimitY;
                }
            }

            Vector3 vNewPos = transform.localPosition;
            vNewPos += m_vMoveDir * Time.deltaTime;
            transform.localPosition = vNewPos;
            // Reaching the collection height counts as arrival whatever the x position is.
            if(transform.localPosition.y >= m_vGoldPosition.y)
            {
                remove();
            }
        }

        public void remove()
        {
            m_bAnimation = false;
            gameObject.SetActive(false);  
        }
	}
}
