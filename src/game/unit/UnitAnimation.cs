/*
 * Drives a unit's cut-out sprite animation in Unity. init builds a resource path, then a chain of
 * coroutines loads the texture, the image-cut rectangles, the part model and four track files,
 * using the shared UnitSpriteRendererContainer caches where an entry exists. initData then parses
 * these into pooled part renderers and keyframe tracks. Each part renderer is parented under its
 * parent part, and per-keyframe delegates chosen by getAnimationFunction later move, scale,
 * rotate, fade, reorder or reskin it. Callers switch motions with the ani* methods or
 * changeAnimation and call update once per tick, which advances every track by one frame and
 * raises onEndOfFrame and onAttackOfFrame; remove returns renderers to the pool so init can load
 * again.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace com.alrivex.battlecat.game.unit
{
	/// <summary>
	/// Component on a unit's root object: every part renderer hangs below its transform, and its
	/// parsed state is valid from the end of initData until remove.
	/// </summary>
	public class UnitAnimation : MonoBehaviour
	{
        /// <summary>
        /// Raised by update, with the current animation, on each call made after the counter has
        /// passed that animation's last keyframe frame; for E_ANIM_2 it fires on every later call
        /// because the frame stops advancing.
        /// </summary>
        public onEndOfFrame onEndOfFrame;
        /// <summary>
        /// Raised by update while E_ANIM_2 plays, when the frame counter, just incremented, equals
        /// the character's AttackFrame.
        /// </summary>
        public onAttackOfFrame onAttackOfFrame;
        /// <summary>数据</summary>
        private com.alrivex.battlecat.data.CharacterData m_pCharacterData;
        /// <summary>图片</summary>
        private Texture2D m_Texture;
        /// <summary>图形切割</summary>
        private TextAsset m_TextureInfo;
        /// <summary>
        /// Raw part-model text, parsed once by initModelCoord.
        /// </summary>
        private TextAsset m_UnitModel;
        /// <summary>
        /// The four raw track files in slots 0 to 3, loaded from the 00 to 03 files and later cast
        /// straight to E_ANIMATION by slot index.
        /// </summary>
        private TextAsset[] m_AnimDataList;

        /// <summary>
        /// The texture that sprites are cut from; copied from m_Texture in initData.
        /// </summary>
        private Texture2D m_pTexture;
        /// <summary>
        /// Per animation, one AnimationData track per track block in its file, each holding its
        /// keyframes and the renderer it drives.
        /// </summary>
        private Dictionary<E_ANIMATION, List<AnimationData>> m_pAnimList;
        /// <summary>
        /// Per animation, the highest keyframe frame across all its tracks; isLastFrame compares
        /// m_nFrame against it.
        /// </summary>
        private Dictionary<E_ANIMATION, int> m_pLastFrame;
        /// <summary>
        /// Rectangles from the image-cut file in the texture's bottom-up coordinates, indexed by
        /// the numbers that model rows and sprite keyframes use.
        /// </summary>
        private List<TextureCoord> m_pTextureCoord;
        /// <summary>
        /// One entry per model row in file order; a row's list index is the id other rows use to
        /// name it as parent and the index tracks use to address it.
        /// </summary>
        private List<ModelCoord> m_pModelCoord;
        /// <summary>
        /// Renderers in the same order as m_pModelCoord, so one part index selects both its data
        /// and its renderer; remove hands them back to the pool.
        /// </summary>
        private List<SpriteRenderer> m_pSpriteList;
        private List<SpriteRenderer> m_pBackupSpriteList;
        /// <summary>
        /// Animation, then part index, then keyframe frame, mapped to the sprite data that the
        /// change-sprite and pivot keyframes at that frame resolve to; filled while parsing tracks
        /// and given sprites by createSprite.
        /// </summary>
        private Dictionary<E_ANIMATION, Dictionary<int, Dictionary<int, UnitSpriteCreateData>>> m_pSpriteContainer;
        /// <summary>
        /// Unit root transform; parts without a parent are placed under it.
        /// </summary>
        private Transform m_pParent;
        /// <summary>
        /// Divisor for scale values, read from the model file's trailer line; 100 until then.
        /// </summary>
        private float m_fScaleRate = 100f;
        /// <summary>
        /// Divisor for rotation values; after parsing it is 10 when the file's field reads 3600 and
        /// 1 otherwise.
        /// </summary>
        private float m_fRotation = 100f;
        /// <summary>
        /// Divisor for alpha values, read from the model file's trailer line; 255 until then.
        /// </summary>
        private float m_fAlpha = 255f;
        /// <summary>
        /// Copied from the character data; update fires onAttackOfFrame when the attack animation's
        /// counter equals it.
        /// </summary>
        private int m_nAttackFrame;
        /// <summary>
        /// Frame counter of the current animation: set to 0 on a change and raised by one on every
        /// update that advances.
        /// </summary>
        private int m_nFrame;
        private int m_nLastFrame;
        private E_ANIMATION m_eCurrentAnimation;
        /// <summary>
        /// Texture height in pixels, needed by initTextureCoord to flip rectangle Y; set in
        /// initData before that parse.
        /// </summary>
        private float m_fTextureHeight;
        /// <summary>
        /// Passed as the elapsed time to update by changeAnimation and initData.
        /// </summary>
        private float m_fFrameScale = 1f / 30f;
        /// <summary>
        /// Base sorting layer for this unit: each part's sortingOrder is this value times 1000 plus
        /// the part's own depth.
        /// </summary>
        private int m_nDepth = 0;
        /// <summary>
        /// Set only at the end of initData and cleared by remove; the ani* methods and update do
        /// nothing while it is false.
        /// </summary>
        private bool m_bLoadComplete = false;
        private float m_fFrameTimer;
        /// <summary>
        /// Unit-wide alpha set through the Alpha property, kept in the 0 to 1 range.
        /// </summary>
        private float m_fUnitAlpha = 1f;
        /// <summary>
        /// Working color reused when setting part colors; its alpha is overwritten per part in
        /// initModelCoord and resetAnimationPosition.
        /// </summary>
        private Color m_pColor = new Color(1, 1, 1);
        /// <summary>
        /// Folder prefix shared by every resource of the unit, built in init and reused by each
        /// loading step.
        /// </summary>
        private StringBuilder sbPath = new StringBuilder();
        /// <summary>
        /// Running position in the shared per-resource sprite list; every instance of a resource
        /// reads or appends sprites in the same order, so the Nth sprite it needs is the list's Nth
        /// entry.
        /// </summary>
        private int m_nSpriteIndex = 0;

        /// <summary>
        /// Raised when loading ends in initData, or at once by init when this component is already
        /// loaded.
        /// </summary>
        public onUnitResourceLoadComplete onUnitResourceLoadComplete;

        private void Awake()
        {
        }

		/// <summary>
        /// 유닛 깊이 변경
        /// </summary>
        public void setDepth(int nDepth)
        {
            // Sorting orders already set stay as they are until the next write in initModelCoord,
            // resetAnimationPosition or a depth keyframe. Example: depth 3 with part depth 12
            // gives order 3012.
            m_nDepth = nDepth;
        }

		/// <summary>대기 모션</summary>
        public void aniNoneMotion()
        {
            // Plays the same animation as aniIdleMotion.
            aniIdleMotion();
        }

        /// <summary>대기 모션</summary>
        public void aniIdleMotion()
        {
            if (!m_bLoadComplete)
                return;
            // changeAnimation returns early if idle is already playing, so repeated calls don't
            // restart it.
            changeAnimation(E_ANIMATION.E_ANIM_1);
        }


        /// <summary>이동 모션</summary>
        public void aniMoveMotion()
        {
            if (!m_bLoadComplete)
                return;
            // E_ANIM_0 is the animation parsed from the 00 track file.
            changeAnimation(E_ANIMATION.E_ANIM_0);
        }

        /// <summary>공격 모션</summary>
        public void aniAttackMotion()
        {
            if (!m_bLoadComplete)
                return;
            // E_ANIM_2 is the animation update holds on its last frame and checks for the attack
            // frame.
            changeAnimation(E_ANIMATION.E_ANIM_2);
        }

        /// <summary>
        /// 피격 모션
        /// </summary>
        public void aniDamageMotion()
        {
            if (!m_bLoadComplete)
                return;
            // E_ANIM_3 is the animation parsed from the 03 track file.
            changeAnimation(E_ANIMATION.E_ANIM_3);
        }

        /// <summary>
        /// 어니메이션의 마지막 프레임이 끝났는지 여부를 조사합니다.
        /// </summary>
        /// <returns><c>true</c>, if last frame was ised, <c>false</c> otherwise.</returns>
        public bool isLastFrame()
        {
            // True once the counter passes the highest keyframe frame, not when it reaches it.
            // Example: a last keyframe at 20 gives false at frame 20 and true from 21. Needs
            // loaded data, since m_pLastFrame is null before initData and after remove.
            return (m_nFrame > m_pLastFrame[m_eCurrentAnimation]);
        }

        /// <summary>
        /// 애니메이션을 변경합니다.
        /// </summary>
        public void changeAnimation(E_ANIMATION eAnimation)
        {
            // Calling with the animation already playing is a no-op, so it won't restart from
            // frame 0; to replay it, switch to another animation first.
            if (m_eCurrentAnimation == eAnimation)
				return;
			
            // There is no load check here while resetAnimationPosition reads m_pModelCoord, so
            // callers must wait for loading; the ani* wrappers do so through m_bLoadComplete.
            m_eCurrentAnimation = eAnimation;
            // 초기 애니메이션 정보로 리셋
            resetAnimationPosition();
            // Counter and timer restart together with each track's own frame, which resetFrame
            // resets below.
            m_nFrame = 0;
            m_fFrameTimer = 0f;
            // The key exists for all four animations once loading has run, because
            // loadAnimationTextAsset creates every entry.
            List<AnimationData> pAnimList = m_pAnimList[m_eCurrentAnimation];
            if (pAnimList == null)
            {
                return;
            }
            for (int i = 0; i < pAnimList.Count; i++)
            {
                pAnimList[i].resetFrame();
            }
            // Runs one update at once, so the first keyframes are applied on this call and the
            // frame counter becomes 1.
            update(m_fFrameScale);
        }

        /// <summary>
        /// 애니메이션을 업데이트 합니다.
        /// </summary>
        /// <param name="fElapsed">경과시간</param>
        public void update(float fElapsed)
        {
            // These checks let update be called every tick during loading or after remove without
            // touching missing data.
            if (!m_bLoadComplete)
                return;

            if (m_pAnimList == null)
            {
                return;
            }
            List<AnimationData> pAnimList = m_pAnimList[m_eCurrentAnimation];
            if (pAnimList == null)
            {
                return;
            }

            // Checked before advancing, so the end event fires on the first call after the counter
            // passes the last keyframe, and on each later call while it stays past it.
            if (isLastFrame())
            {
                if (onEndOfFrame != null)
                    onEndOfFrame.Invoke(m_eCurrentAnimation);
                
                // The attack animation stops here on its final pose and keeps raising onEndOfFrame
                // on each call; other animations go on to advance their tracks.
                if (m_eCurrentAnimation.Equals(E_ANIMATION.E_ANIM_2))
                    return;
            }
            // One frame per call whatever the elapsed time, so playback speed follows how often
            // update is called.
            int nLoop = 1;
            {
                for (int i = 0; i < pAnimList.Count; i++)
                {
                    // Each track advances by nLoop; its per-keyframe delegates are what change the
                    // renderers.
                    pAnimList[i].Update(nLoop);
                }
                m_nFrame += nLoop;
            }
            // Compared after the increment, so the counter must equal AttackFrame exactly.
            // Example: AttackFrame 5 fires on the fifth update after changeAnimation, counting the
            // one changeAnimation itself runs; an AttackFrame of 0 never matches, since the
            // counter is at least 1 here.
            if (m_eCurrentAnimation.Equals(E_ANIMATION.E_ANIM_2) && m_nAttackFrame.Equals(m_nFrame))
            {
                if (onAttackOfFrame != null)
                    onAttackOfFrame.Invoke();
            }
        }

        /// <summary>
        /// 이미지 정보로 스프라이트를 반환합니다. 
        /// </summary>
        /// <returns>The sprite.</returns>
        /// <param name="nIndex">Texture 번호.</param>
        /// <param name="nId">Model 번호.</param>
        private Sprite getSprite(int nIndex, int nId)
        {
            // The pivot is converted to the 0 to 1 range that Sprite.Create expects, with Y
            // flipped because model pivots count down from the top of the rectangle. Example:
            // width 40, height 20 and pivot (10, 5) give (0.25, 0.75).
            return Sprite.Create(m_pTexture, new Rect(m_pTextureCoord[nIndex].fX, m_pTextureCoord[nIndex].fY, m_pTextureCoord[nIndex].fWidth, m_pTextureCoord[nIndex].fHeight)
                              , new Vector2(m_pModelCoord[nId].fPivotX / m_pTextureCoord[nIndex].fWidth, (1f - m_pModelCoord[nId].fPivotY / m_pTextureCoord[nIndex].fHeight)));
        }

        /// <summary>
        /// 크기 
        /// </summary>
        /// <value>The scale.</value>
        public float Scale
        {
            // Reads from the character data given to init, so it needs init first and fails after
            // remove has nulled that data.
            get { return m_pCharacterData.Scale; }
        }

        /// <summary>
        /// 공격 범위
        /// </summary>
        /// <value>The attack range.</value>
        public float AttackRange
        {
            // Same source and precondition as Scale.
            get { return m_pCharacterData.AttackRange; }
        }

        /// <summary>
        /// Current frame counter of the playing animation.
        /// </summary>
        public int Frame() { return m_nFrame; }

        public E_ANIMATION CurrentAnimation
        {
            get { return m_eCurrentAnimation; }
        }

        /// <summary>
        /// Unit-wide alpha in the 0 to 1 range, separate from the per-part alpha tracks.
        /// </summary>
        public float Alpha
        {
            get
            {
                return m_fUnitAlpha;
            }
            set
            {
                // Values above 1 or below 0 are clamped; an in-range value replaces the alpha of
                // each part renderer while keeping its RGB.
                m_fUnitAlpha = value;
                if (m_fUnitAlpha > 1f) m_fUnitAlpha = 1f;
                else if (m_fUnitAlpha < 0f) m_fUnitAlpha = 0f;
                else
                {
                    if (m_pSpriteList == null) return;
                    Color color;
                    for (int i = 0; i < m_pSpriteList.Count; i++)
                    {
                        color = m_pSpriteList[i].color;
                        color.a = m_fUnitAlpha;
                        m_pSpriteList[i].color = color;
                    }
                }
            }
        }

        public void setColor(Color pColor)
        {
            // The stored color keeps the given RGB; its alpha is set to m_fAlpha before every part
            // renderer receives it.
            m_pColor = pColor;
            m_pColor.a = m_fAlpha;
            // Before loading no renderers exist, so only the stored color changes.
            if (m_pSpriteList == null) return;
            for (int i = 0; i < m_pSpriteList.Count; i++)
            {
                m_pSpriteList[i].color = m_pColor;
            }
        }

        /// <summary>
        /// Leaves the component reusable: with m_bLoadComplete false, the next init reloads through
        /// the caches instead of only replaying idle.
        /// </summary>
        public void remove()
        {
            // Cleared first, so update and the ani* methods stop touching the data dropped below.
            m_bLoadComplete = false;
            m_pCharacterData = null;

            m_Texture = null;
            m_UnitModel = null;
            onEndOfFrame = null;
            onAttackOfFrame = null;

            if (m_AnimDataList != null)
            {
                for (int i = 0; i < m_AnimDataList.Length; i++)
                {
                    m_AnimDataList[i] = null;
                }
                m_AnimDataList = null;
            }

            if (m_pTexture != null)
            {
                m_pTexture = null;
            }

            if (m_pAnimList != null)
            {
                // Expects all four animation keys, which loadAnimationTextAsset creates together.
                removeAnimList(E_ANIMATION.E_ANIM_0, m_pAnimList[E_ANIMATION.E_ANIM_0]);
                removeAnimList(E_ANIMATION.E_ANIM_1, m_pAnimList[E_ANIMATION.E_ANIM_1]);
                removeAnimList(E_ANIMATION.E_ANIM_2, m_pAnimList[E_ANIMATION.E_ANIM_2]);
                removeAnimList(E_ANIMATION.E_ANIM_3, m_pAnimList[E_ANIMATION.E_ANIM_3]);

                m_pAnimList.Clear();
                m_pAnimList = null;
            }

            if (m_pLastFrame != null)
            {
                m_pLastFrame.Clear();
                m_pLastFrame = null;
            }

            if (m_pTextureCoord != null)
            {
                m_pTextureCoord.Clear();
                m_pTextureCoord = null;
            }

            if (m_pModelCoord != null)
            {
                for (int i = 0; i < m_pModelCoord.Count; i++)
                {
                    if (m_pModelCoord[i] != null)
                    {
                        // Each part's own remove runs before the list is dropped.
                        m_pModelCoord[i].remove();
                    }
                }
                m_pModelCoord.Clear();
                m_pModelCoord = null;
            }

            if (m_pSpriteList != null)
            {
                for (int i = 0; i < m_pSpriteList.Count; i++)
                {
                    if (m_pSpriteList[i] != null)
                    {
                        // Renderers go back to the shared pool rather than being destroyed, so the
                        // pool may hand them to another unit.
                        UnitSpriteRendererContainer.getInstance().returnSpriteRenderer(m_pSpriteList[i]);
                    }
                }
                m_pSpriteList = null;
            }

            // Drops this unit's references to the cut sprites; the sprites themselves stay in the
            // shared per-resource list.
            removeSpriteContainer();
        }

        /// <summary>
        /// Releases each track of one animation and then empties the list; null tracks are skipped.
        /// </summary>
        private void removeAnimList(E_ANIMATION eAnimation, List<AnimationData> pDataList)
        {
            if (pDataList == null) return;
            for (int i = 0; i < pDataList.Count; i++)
            {
                if (pDataList[i] != null)
                {
                    pDataList[i].remove();
                }
            }
            pDataList.Clear();
        }



        /// <summary>
        /// Swaps the part's sprite when the track reaches its next keyframe; change-sprite, pivot-X
        /// and pivot-Y keyframes all use it, since createSprite baked each pivot variant into its
        /// own sprite.
        /// </summary>
        private void setChangeSpriteAnimation(AnimationData pAnimationData)
        {
            // Past the last keyframe the track keeps its last sprite.
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            // Waits until the track's own frame reaches the keyframe; the index moves on only once
            // it has.
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }

            try
            {
                // Looked up by animation, part and keyframe frame, the same keys
                // loadAnimationTextAsset filled.
                Dictionary<int, UnitSpriteCreateData> value = m_pSpriteContainer[m_eCurrentAnimation][pAnimationData.nIndex];
                // The keyframe's frame is cast because the inner key is that frame number.
                pAnimationData.pSprite.sprite = value[(int)animCoord.nFrame].pSprite;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {

            }

            // Advances even when no entry was found, so a missing entry just skips that keyframe.
            pAnimationData.nCurrentAniIndex++;
        }

        /// <summary>
        /// Sets the part's sortingOrder to the unit base plus the keyframe value. Example: m_nDepth
        /// 2 and value 7 give 2007.
        /// </summary>
        private void setChangeDepthAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }

            pAnimationData.pSprite.sortingOrder = (m_nDepth * 1000) + (int)animCoord.fValue;
            pAnimationData.nCurrentAniIndex++;
        }

        /// <summary>
        /// Const keyframes jump to their value when reached and hold it; X is the part's model X
        /// plus value over 100. Example: model X 0.5 and value 30 give 0.8.
        /// </summary>
        private void setConstPositionXAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            // Same pixel-to-unit factor as initModelCoord.
            float posX = m_pModelCoord[pAnimationData.nIndex].fX + (animCoord.fValue / 100f);
            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.x = posX;
            pAnimationData.pSprite.transform.localPosition = localPos;

            pAnimationData.nCurrentAniIndex++;
        }

        private void setConstPositionYAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            // Y values are negated, matching the negation initModelCoord applies to model Y.
            // Example: model Y -1 and value 50 give -1.5.
            float posY = m_pModelCoord[pAnimationData.nIndex].fY + (animCoord.fValue * -0.01f);
            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.y = posY;
            pAnimationData.pSprite.transform.localPosition = localPos;

            pAnimationData.nCurrentAniIndex++;
        }

        private void setConstScaleAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            
            // Scale is relative to the model scale, with the keyframe value divided by the scale
            // rate. Example: model scale 1, value 500 and rate 1000 give 0.5.
            float scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * animCoord.fValue / m_fScaleRate;
            float scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * animCoord.fValue / m_fScaleRate;
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;

            pAnimationData.nCurrentAniIndex++;
        }

        private void setConstScaleXAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            float scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * animCoord.fValue / m_fScaleRate;
            // A value of 0 gives a scale of 0, collapsing the part on X.
            if (animCoord.fValue == 0)
            {
                scalex = (m_pModelCoord[pAnimationData.nIndex].fScaleX * animCoord.fValue);
            }       
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            pAnimationData.pSprite.transform.localScale = localScale;

            pAnimationData.nCurrentAniIndex++;
        }

        private void setConstScaleYAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            float scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * animCoord.fValue / m_fScaleRate;
            if (animCoord.fValue == 0)
            {
                scaley = (m_pModelCoord[pAnimationData.nIndex].fScaleY * animCoord.fValue);
            }               
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;

            pAnimationData.nCurrentAniIndex++;
        }

        /// <summary>
        /// Rotation is the model rotation minus value over m_fRotation, in degrees about Z.
        /// Example: model rotation 0, m_fRotation 10 and value 900 give -90.
        /// </summary>
        private void setConstRotationAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            float rotation = 0f;
            if (animCoord.fValue == 0)
            {
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
            }
            else
            {
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (animCoord.fValue / m_fRotation) * -1;
            }

            // Each ancestor with a negative X scale flips the sign, so an odd count of mirrored
            // ancestors reverses the rotation and an even count leaves it; the walk checks at most
            // 21 ancestors.
            float nFlag = 1f;
            int i = 0;
            ModelCoord pParent = m_pModelCoord[pAnimationData.nIndex].pParent;
            while (pParent != null)
            {
                if (pParent.pSprite.transform.localScale.x < 0)
                {
                    nFlag = nFlag * (-1);
                }
                if (i++ >= 20)
                    break;

                pParent = pParent.pParent;
            }
            rotation = rotation * nFlag;
            pAnimationData.pSprite.transform.localRotation = Quaternion.Euler(0, 0, rotation);

            pAnimationData.nCurrentAniIndex++;
        }

        private void setConstAlphaAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];

            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }
            
            // Alpha is the value over m_fAlpha. Example: value 128 with m_fAlpha 255 gives about
            // 0.5.
            float alpha = 0f;
            if (pAnimCoord.fValue == 0)
            {
                alpha = 0f;
            }
            else
            {
                alpha = (pAnimCoord.fValue / m_fAlpha);
            }

            // A value of 0 hides the part by deactivating its GameObject, and parts parented below
            // it in the hierarchy hide with it.
            if (pAnimCoord.fValue == 0)
            {
                pAnimationData.pSprite.gameObject.SetActive(false);
            }
            else
            {
                pAnimationData.pSprite.gameObject.SetActive(true);
                Color color = pAnimationData.pSprite.color;
                color.a = alpha;
                pAnimationData.pSprite.color = color;

                // The same color, RGB and alpha, goes to each direct child part; grandchildren are
                // not touched here.
                for(int i=0; i<m_pModelCoord[pAnimationData.nIndex].pChild.Count; i++)
                {
                    m_pModelCoord[pAnimationData.nIndex].pChild[i].pSprite.color = color;
                }
            }

            pAnimationData.nCurrentAniIndex++;
        }

        /// <summary>
        /// Moves X along a line between this keyframe and the next through getValue, the same
        /// interpolation the linear handler uses.
        /// </summary>
        private void setCurvePositionXAnimation(AnimationData pAnimationData)
        {
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            AnimCoord animCoordNext = null;

            // On the last keyframe there is no next one, and its value is held.
            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                animCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }
            float posX = 0f;
            if (animCoordNext != null)
            {
                // The frame is clamped to the next keyframe so the result never overshoots that
                // keyframe's value.
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > animCoordNext.nFrame)
                {
                    frame = (int)animCoordNext.nFrame;
                }
                posX = m_pModelCoord[pAnimationData.nIndex].fX + (getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) / 100f);
            }
            else
            {
                posX = m_pModelCoord[pAnimationData.nIndex].fX + (animCoord.fValue / 100f);
            }
            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.x = posX;
            pAnimationData.pSprite.transform.localPosition = localPos;
            // The index moves on when the next update will reach the next keyframe, so that
            // keyframe starts the following segment. Example: keyframes at 0 and 10 step the index
            // when nCurrentFrame is 9.
            if (animCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= animCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (animCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Same as the X curve handler, with Y negated as elsewhere.
        /// </summary>
        private void setCurvePositionYAnimation(AnimationData pAnimationData)
        {
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            AnimCoord animCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                animCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }
            float posY = 0f;
            if (animCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > animCoordNext.nFrame)
                {
                    frame = (int)animCoordNext.nFrame;
                }
                posY = m_pModelCoord[pAnimationData.nIndex].fY + (getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) * -0.01f);
            }
            else
            {
                posY = m_pModelCoord[pAnimationData.nIndex].fY + (animCoord.fValue * -0.01f);
            }
            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.y = posY;
            pAnimationData.pSprite.transform.localPosition = localPos;
            if (animCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= animCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (animCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Needs a next keyframe: on the last keyframe it returns without changing the scale.
        /// </summary>
        private void setCurveScaleAnimation(AnimationData pAnimationData)
        {
            if (pAnimationData.nCurrentAniIndex + 1 >= pAnimationData.animCoordList.Length)
            {
                return;
            }
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            
            AnimCoord animCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                animCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            int frame = (int)pAnimationData.nCurrentFrame;
            float scalex = 0f;
            float scaley = 0f;

            if (animCoordNext != null)
            {
                if (frame > animCoordNext.nFrame)
                {
                    frame = (int)animCoordNext.nFrame;
                }
                // Both axes use the same interpolated value, each multiplied by its own model
                // scale.
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) / m_fScaleRate;
                scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) / m_fScaleRate;
            }
            else if (animCoord.fValue == 0f)
            {
                scalex = 0f;
            }
            else
            {
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * animCoord.fValue / m_fScaleRate;
            }
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;
            if (animCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= animCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (animCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Interpolates only the X scale between this keyframe and the next; the last keyframe
        /// holds model scale times value over the rate, or 0 for a value of 0.
        /// </summary>
        private void setCurveScaleXAnimation(AnimationData pAnimationData)
        {
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            AnimCoord animCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                animCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float scalex = 0f;

            if (animCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > animCoordNext.nFrame)
                {
                    frame = (int)animCoordNext.nFrame;
                }
                scalex = (m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) / m_fScaleRate);
            }
            else if (animCoord.fValue == 0)
            {
                scalex = 0f;
            }
            else
            {
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * animCoord.fValue / m_fScaleRate;
            }
            
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            pAnimationData.pSprite.transform.localScale = localScale;
            if (animCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= animCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (animCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Y counterpart of the X scale curve handler.
        /// </summary>
        private void setCurveScaleYAnimation(AnimationData pAnimationData)
        {
            AnimCoord animCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < animCoord.nFrame)
            {
                return;
            }
            AnimCoord animCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                animCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float scaley = 0f;

            if (animCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > animCoordNext.nFrame)
                {
                    frame = (int)animCoordNext.nFrame;
                }
                scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(animCoord.nFrame, animCoordNext.nFrame, animCoord.fValue, animCoordNext.fValue, frame) / m_fScaleRate;
            }
            else if (animCoord.fValue == 0)
            {
                scaley = 0f;
            }
            else
            {
                scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * animCoord.fValue / m_fScaleRate;
            }
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;
            if (animCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= animCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (animCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Interpolated rotation followed by the same mirrored-ancestor sign flip as the const
        /// handler.
        /// </summary>
        private void setCurveRotationAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }
            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }
            
            float rotation = 0f;
            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame)
                {
                    frame = (int)pAnimCoordNext.nFrame;
                }
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation + getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fRotation * -1;
            }
            else if (pAnimCoord.fValue == 0)
            {
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
            }
            else
            {
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (pAnimCoord.fValue / m_fRotation) * -1;
            }

            // 회전시 부모의 객체가 뒤집혔단 여부를 확인 하여 자신의 
            // 객체도 뒤집혀 출력 되도록 수정
            float nFlag = 1f;
            ModelCoord pParent = m_pModelCoord[pAnimationData.nIndex].pParent;
            int i = 0;
            while (pParent != null)
            {
                if (pParent.pSprite.transform.localScale.x < 0)
                {
                    nFlag = nFlag * (-1);
                }

                if (i++ >= 20)
                    break;

                pParent = pParent.pParent;
            }
            rotation = rotation * nFlag;
            pAnimationData.pSprite.transform.localRotation = Quaternion.Euler(0, 0, rotation);

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Interpolated alpha; visibility depends on this keyframe's own value, so a segment that
        /// starts at 0 keeps the part hidden for the whole segment.
        /// </summary>
        private void setCurveAlphaAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }
            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }
            
            float alpha = 0f;
            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame)
                {
                    frame = (int)pAnimCoordNext.nFrame;
                }
                alpha = (getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fAlpha);
            }
            else if (pAnimCoord.fValue == 0)
            {
                alpha = 0f;
            }
            else
            {
                alpha = (pAnimCoord.fValue / m_fAlpha);
            }

            if (pAnimCoord.fValue == 0)
            {
                pAnimationData.pSprite.gameObject.SetActive(false);
            }
            else
            {
                pAnimationData.pSprite.gameObject.SetActive(true);
                Color color = pAnimationData.pSprite.color;
                color.a = alpha;
                pAnimationData.pSprite.color = color;
                for (int i = 0; i < m_pModelCoord[pAnimationData.nIndex].pChild.Count; i++)
                {
                    m_pModelCoord[pAnimationData.nIndex].pChild[i].pSprite.color = color;
                }
            }
            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Entry point for loading. If already loaded it only restarts idle and raises the load
        /// event; otherwise it stores the data and starts the chain that ends in initData.
        /// </summary>
        public void init(com.alrivex.battlecat.data.CharacterData pData, bool bMonster = false)
        {
            if (m_bLoadComplete == true)
            {
                aniIdleMotion();
                if (onUnitResourceLoadComplete != null)
                    onUnitResourceLoadComplete.Invoke();
                return;
            }
            m_pCharacterData = pData;
            sbPath = new StringBuilder();
            // Read now so update can compare against it once loading ends.
            m_nAttackFrame = m_pCharacterData.AttackFrame;
			// Player units load from the Anim folder and monsters from EnemyAnim, each in a
			// subfolder named after the resource; for resource name N the texture path is
			// Anim/N/N.
			if (bMonster.Equals(false))
				sbPath.Append("Anim/").Append(m_pCharacterData.ResourceName).Append("/");
			else
				sbPath.Append("EnemyAnim/").Append(m_pCharacterData.ResourceName).Append("/");
            string loadName = new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).ToString();
            // The shared container caches textures by path, so only the first unit of a resource
            // loads it and later ones go straight to the next step.
            if (!UnitSpriteRendererContainer.getInstance().Texture2DList.ContainsKey(loadName))
                StartCoroutine(LoadTexture(loadName));
            else
            {
                m_Texture = UnitSpriteRendererContainer.getInstance().Texture2DList[loadName];
                startLoadTextureInfo();
            }
        }

        /// <summary>
        /// Polls the async load once per frame, since yield return 0 waits a frame, and stores the
        /// texture in the shared cache before moving on.
        /// </summary>
        private IEnumerator LoadTexture(string szLoadName)
        {
            ResourceRequest resourceRequest = Resources.LoadAsync<Texture2D>(szLoadName);
            while (resourceRequest.isDone == false)
                yield return 0;
            m_Texture = (Texture2D)resourceRequest.asset;
            UnitSpriteRendererContainer.getInstance().Texture2DList[szLoadName] = m_Texture;
            startLoadTextureInfo();
        }

        /// <summary>
        /// Second step: the image-cut text, in the same folder, named after the resource plus
        /// .imgcut.
        /// </summary>
        private void startLoadTextureInfo()
        {
            string loadName = new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append(".imgcut").ToString();
            if (!UnitSpriteRendererContainer.getInstance().TextureInfoList.ContainsKey(loadName))
                StartCoroutine(LoadTextureInfo(loadName));
            else
            {
                m_TextureInfo = UnitSpriteRendererContainer.getInstance().TextureInfoList[loadName];
                startLoadUnitModel();
            }
        }

        /// <summary>
        /// Loads the rectangle text asynchronously, then moves on to the model.
        /// </summary>
        private IEnumerator LoadTextureInfo(string szLoadName)
        {
            ResourceRequest resourceRequest = Resources.LoadAsync<TextAsset>(szLoadName);
            while (resourceRequest.isDone == false)
                yield return 0;
            m_TextureInfo = (TextAsset)resourceRequest.asset;
            startLoadUnitModel();
        }

        /// <summary>
        /// Third step: the part model, named after the resource plus .mamodel; either branch
        /// allocates the four-slot track array before loading the tracks.
        /// </summary>
        private void startLoadUnitModel()
        {
            string loadName = new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append(".mamodel").ToString();
            if (!UnitSpriteRendererContainer.getInstance().TextureInfoList.ContainsKey(loadName))
                StartCoroutine(LoadUnitModel(loadName));
            else
            {
                m_UnitModel = UnitSpriteRendererContainer.getInstance().UnitModelList[loadName];
                m_AnimDataList = new TextAsset[4];
                StartCoroutine(LoadAnimDataList());
            }
        }

        /// <summary>
        /// Loads the model text asynchronously, then starts the track loads.
        /// </summary>
        private IEnumerator LoadUnitModel(string szLoadName)
        {
            ResourceRequest resourceRequest = Resources.LoadAsync<TextAsset>(szLoadName);
            while (resourceRequest.isDone == false)
                yield return 0;
            m_UnitModel = (TextAsset)resourceRequest.asset;
            m_AnimDataList = new TextAsset[4];
            StartCoroutine(LoadAnimDataList());
        }

        /// <summary>
        /// Starts all four track loads at once and waits for every one; files 00 to 03 fill slots 0
        /// to 3, which become E_ANIM_0 to E_ANIM_3.
        /// </summary>
        private IEnumerator LoadAnimDataList()
        {
            ResourceRequest resourceRequest1 = Resources.LoadAsync<TextAsset>(new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append("00.maanim").ToString());
            ResourceRequest resourceRequest2 = Resources.LoadAsync<TextAsset>(new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append("01.maanim").ToString());
            ResourceRequest resourceRequest3 = Resources.LoadAsync<TextAsset>(new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append("02.maanim").ToString());
            ResourceRequest resourceRequest4 = Resources.LoadAsync<TextAsset>(new StringBuilder(sbPath.ToString()).Append(m_pCharacterData.ResourceName).Append("03.maanim").ToString());
            while (resourceRequest1.isDone == false || resourceRequest2.isDone == false || resourceRequest3.isDone == false || resourceRequest4.isDone == false)
                yield return 0;
            m_AnimDataList[0] = (TextAsset)resourceRequest1.asset;
            m_AnimDataList[1] = (TextAsset)resourceRequest2.asset;
            m_AnimDataList[2] = (TextAsset)resourceRequest3.asset;
            m_AnimDataList[3] = (TextAsset)resourceRequest4.asset;
            // Runs only after every earlier asset is in place.
            initData();
        }

        /// <summary>
        /// Builds everything from the loaded assets in a fixed order: rectangles, then parts and
        /// renderers, then tracks, then sprites. Tracks need the renderers and model rows, and
        /// createSprite needs the sprite data the tracks record, so the order can't change.
        /// </summary>
        private void initData()
        {
            m_pTextureCoord = new List<TextureCoord>();
            m_pModelCoord = new List<ModelCoord>();
            m_pSpriteList = new List<SpriteRenderer>();
            m_pSpriteContainer = new Dictionary<E_ANIMATION, Dictionary<int, Dictionary<int, UnitSpriteCreateData>>>();
            m_pAnimList = new Dictionary<E_ANIMATION, List<AnimationData>>();
            m_pLastFrame = new Dictionary<E_ANIMATION, int>();
            m_pBackupSpriteList = new List<SpriteRenderer>();

            m_pParent = transform;
            m_pTexture = m_Texture;
            // Must be set before initTextureCoord, which flips rectangles with it.
            m_fTextureHeight = m_Texture.height;
            // Set to E_ANIM_0 so the idle call below is a real change and runs the reset and first
            // update.
            m_eCurrentAnimation = E_ANIMATION.E_ANIM_0;
            // Restarts at 0 so this instance walks the shared sprite list from its start.
            m_nSpriteIndex = 0;

            // One list per resource name, shared by every unit of that resource; created on first
            // use.
            if (!UnitSpriteRendererContainer.getInstance().SpriteList.ContainsKey(m_pCharacterData.ResourceName))
                UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName] = new System.Collections.Generic.List<Sprite>();

            // 텍스처 좌표
            initTextureCoord(m_TextureInfo);
            // 스프라이트 좌표
            initModelCoord(m_UnitModel, m_Texture);
            // 애니메이션 좌표
            loadAnimationTextAsset(m_AnimDataList, 0);
            // 스프라이트 생성
            createSprite();
            // Cleared before the idle switch below, which resets them again when it restarts the
            // animation.
            m_nFrame = 0;
            m_fFrameTimer = 0f;
            
            // Set before aniIdleMotion, which does nothing while loading is incomplete.
            m_bLoadComplete = true;
            aniIdleMotion();
            // Advances one more frame after the one changeAnimation already ran, so idle starts at
            // frame 2.
            update(m_fFrameScale);

            if (onUnitResourceLoadComplete != null)
                onUnitResourceLoadComplete.Invoke();
        }

        private void initTextureCoord(TextAsset pTextureInfo)
        {
            string[] lines = pTextureInfo.text.Split('\n');
            int nSize = 0;
            int.TryParse(lines[3], out nSize);
            nSize += 4;
            TextureCoord pTextureCoord = null;
            char[] delimiters = new char[] { ',' };
            string line = string.Empty;
            for (int i = 4; i < nSize; i++)
            {
                line = lines[i];
                pTextureCoord = new TextureCoord();
                string[] terms = line.Split(delimiters);
                pTextureCoord.fX = GetFloat(terms[0], 0f);
                // Flips Y to a bottom-left origin. Example: texture height 512, y 100 and height
                // 50 give 362.
                pTextureCoord.fY = (m_fTextureHeight - (GetFloat(terms[1], 0f) + GetFloat(terms[3], 0f)));
                pTextureCoord.fWidth = GetFloat(terms[2], 0f);
                pTextureCoord.fHeight = GetFloat(terms[3], 0f);
                if (terms.Length >= 5)
                {
                    pTextureCoord.szName = terms[4];
                }
                m_pTextureCoord.Add(pTextureCoord);
            }
        }

        private void initModelCoord(TextAsset pUnitModel, Texture2D pTexture)
        {
            string[] lines = pUnitModel.text.Split('\n');
            int nSize = 0;
            int.TryParse(lines[2], out nSize);
            nSize += 3;
            char[] delimiters = new char[] { ',' };
            // get scale rate.
            string[] terms = lines[nSize].Split(delimiters);
            m_fScaleRate = GetFloat(terms[0], 0f);
            m_fRotation = GetFloat(terms[1], 0f);
            m_fAlpha = GetFloat(terms[2], 0f);

            // Only a field of exactly 3600 selects 10 as the divisor; every other value selects 1.
            if (m_fRotation == 3600)
            {
                m_fRotation = 10f;
            }
            else
            {
                m_fRotation = 1f;
            }

            // parts
            for (int i = 3; i < nSize; i++)
            {
                string line = lines[i];
                ModelCoord pModelCoord = new ModelCoord();
                terms = line.Split(delimiters);
                // Column 0 is the parent's row index, used below by getParentModelCoord and
                // getParent; -1 marks a part without a parent.
                int.TryParse(terms[0], out pModelCoord.nId);
                int.TryParse(terms[1], out pModelCoord.nNo);
                int.TryParse(terms[2], out pModelCoord.nCoordIndex);
                int.TryParse(terms[3], out pModelCoord.nDepth);
                // Pixels become units at 100 per unit, with Y negated. Example: 150 and 200 give
                // 1.5 and -2.
                pModelCoord.fX = GetFloat(terms[4], 0f) * 0.01f;
                pModelCoord.fY = GetFloat(terms[5], 0f) * -0.01f;
                // For a part without a parent, the file position is replaced by the character
                // data's start position.
                if (pModelCoord.nId == -1)
                {
                    // root 위치 보정.
                    pModelCoord.fX = m_pCharacterData.InitPositionX;
                    pModelCoord.fY = m_pCharacterData.InitPositionY;
                }

                // Example: a file scale of 1000 with a rate of 1000 gives 1.
                pModelCoord.fScaleX = GetFloat(terms[8], 0f) / m_fScaleRate;
                pModelCoord.fScaleY = GetFloat(terms[9], 0f) / m_fScaleRate;
                pModelCoord.fPivotX = GetFloat(terms[6], 0f);
                pModelCoord.fPivotY = GetFloat(terms[7], 0f);
                // Divided by the rotation divisor and negated, as the rotation keyframe handlers
                // also do.
                pModelCoord.fRotation = (GetFloat(terms[10], 0f) / m_fRotation) * -1f;
                pModelCoord.fAlpha = GetFloat(terms[11], 0f) / m_fAlpha;
                pModelCoord.eBlend = (E_BLEND)GetInt(terms[12], 0);

                // Keeps only the text before the first '<'.
                string splitName = terms[13].Split('<')[0];
                pModelCoord.szName = splitName;
                // Rows with a coord index of -1 keep no rectangle.
                if (pModelCoord.nCoordIndex != -1)
                    pModelCoord.textureCoord = m_pTextureCoord[pModelCoord.nCoordIndex];
                m_pModelCoord.Add(pModelCoord);
            }


            for (int i = 0; i < m_pModelCoord.Count; i++)
            {
                // Second pass over the parsed rows in the same order, so renderer i matches row i.
                SpriteRenderer pSprite = UnitSpriteRendererContainer.getInstance().getSpriteRenderer();
                pSprite.name = i.ToString();

                // Rows with nNo -1 get a renderer but no initial sprite, and use no shared sprite
                // index.
                if (m_pModelCoord[i].nNo != -1)
                {
                    // Reuses the shared sprite at the running index or, when no unit of this
                    // resource has yet gone this far, creates it and appends it; this lines up
                    // only if every instance asks for sprites in the same order.
                    if (UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName].Count <= m_nSpriteIndex)
                    {
                        pSprite.sprite = Sprite.Create(pTexture, new Rect(m_pModelCoord[i].textureCoord.fX, m_pModelCoord[i].textureCoord.fY, m_pModelCoord[i].textureCoord.fWidth, m_pModelCoord[i].textureCoord.fHeight)
                                           , new Vector2(m_pModelCoord[i].fPivotX / m_pModelCoord[i].textureCoord.fWidth, (1f - m_pModelCoord[i].fPivotY / m_pModelCoord[i].textureCoord.fHeight)));
                        UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName].Add(pSprite.sprite);
                    }
                    else
                    {
                        pSprite.sprite = UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName][m_nSpriteIndex];
                    }
                    m_nSpriteIndex++;
                }
                m_pModelCoord[i].pSprite = pSprite;
                // Kept so resetAnimationPosition can undo sprite swaps.
                m_pModelCoord[i].pInitSprite = pSprite.sprite;

                // Also records this part as a child of its parent, which the alpha handlers use to
                // pass color on.
                m_pModelCoord[i].pParent = getParentModelCoord(m_pModelCoord[i].nId);

                if (m_pModelCoord[i].pParent != null)
                {
                    m_pModelCoord[i].pParent.pChild.Add(m_pModelCoord[i]);
                }

                // getParent finds only renderers already created, so a parent row must come before
                // its children; otherwise the part is placed under the unit root.
                pSprite.transform.SetParent(getParent(m_pModelCoord[i].nId));
                // Only the resource named 262_e switches shaders: parts whose blend isn't E_ALPHA
                // get the additive shader and the rest the default sprite shader.
                if (m_pCharacterData.ResourceName.Equals("262_e"))
                {
                    if (m_pModelCoord[i].eBlend != E_BLEND.E_ALPHA)
                    {
                        pSprite.material.shader = Shader.Find("2DxFX/Standard/Additive");
                    }
                    else
                    {
                        pSprite.material.shader = Shader.Find("Sprites/Default");
                    }
                }
                float posx = m_pModelCoord[i].fX;
                float posy = m_pModelCoord[i].fY;

                pSprite.transform.localPosition = new Vector3(posx, posy, 1f);
                pSprite.transform.localScale = new Vector3(m_pModelCoord[i].fScaleX, m_pModelCoord[i].fScaleY, 1f);
                pSprite.transform.localRotation = Quaternion.Euler(0, 0, m_pModelCoord[i].fRotation);

                // A child with the same depth as its parent moves one step up so it draws above
                // it; the raised depth is stored, so later resets keep it.
                if (m_pModelCoord[i].pParent != null && (m_pModelCoord[i].pParent.nDepth == m_pModelCoord[i].nDepth))
                {
                    m_pModelCoord[i].nDepth++;
                }
                // Example: m_nDepth 1 and part depth 4 give 1004.
                pSprite.sortingOrder = (m_nDepth * 1000) + m_pModelCoord[i].nDepth;
                // Initial alpha comes from the model row, while RGB is whatever m_pColor holds.
                m_pColor.a = m_pModelCoord[i].fAlpha;
                pSprite.color = m_pColor;
                m_pSpriteList.Add(pSprite);
            }
        }

        /// <summary>
        /// Puts every part back into its model pose before an animation starts, undoing what the
        /// previous animation's keyframes changed.
        /// </summary>
        private void resetAnimationPosition()
        {
            for (int i = 0; i < m_pModelCoord.Count; i++)
            {
                SpriteRenderer pSprite = m_pModelCoord[i].pSprite;
                if (m_pModelCoord[i].nNo != -1)
                {
                    m_pModelCoord[i].pSprite.sprite = m_pModelCoord[i].pInitSprite;
                }

                float posx = m_pModelCoord[i].fX;
                float posy = m_pModelCoord[i].fY;

                pSprite.transform.localPosition = new Vector3(posx, posy, 1f);
                pSprite.transform.localScale = new Vector3(m_pModelCoord[i].fScaleX, m_pModelCoord[i].fScaleY, 1f);
                pSprite.transform.localRotation = Quaternion.Euler(0, 0, m_pModelCoord[i].fRotation);

                pSprite.sortingOrder = (m_nDepth * 1000) + m_pModelCoord[i].nDepth;

                // Only re-activates parts with a positive model alpha; it never deactivates one.
                if (m_pModelCoord[i].fAlpha > 0f)
                {
                    pSprite.gameObject.SetActive(true);
                }
                m_pColor.a = m_pModelCoord[i].fAlpha;
                pSprite.color = m_pColor;
            }
        }

        /// <summary>
        /// Parses track file nIndex and then recurses to the next until all are done; the file
        /// index is cast directly to E_ANIMATION.
        /// </summary>
        private void loadAnimationTextAsset(TextAsset[] pAnimDataList, int nIndex)
        {
            if (nIndex >= pAnimDataList.Length)
            {
                return;
            }

            string[] lines = pAnimDataList[nIndex].text.Split('\n');
            int nSize = 0;
            int.TryParse(lines[2], out nSize);

            m_pSpriteContainer[(E_ANIMATION)nIndex] = new Dictionary<int, Dictionary<int, UnitSpriteCreateData>>();
            m_pAnimList[(E_ANIMATION)nIndex] = new List<AnimationData>();
            m_pLastFrame[(E_ANIMATION)nIndex] = 0;

            List<AnimationData> pAnimList = m_pAnimList[(E_ANIMATION)nIndex];

            int nStringIndex = 3;
            for (int i = 0; i < nSize; i++)
            {
                pAnimList.Add(new AnimationData());

                char[] delimiters = new char[] { ',' };
                string[] terms = lines[nStringIndex].Split(delimiters);

                // Header columns: part index, track type, repeat flag and two values kept on the
                // track.
                int nId = GetInt(terms[0], 0);
                E_ANIM_TYPE eType = (E_ANIM_TYPE)GetInt(terms[1], 0);

                pAnimList[i].nIndex = nId;
                pAnimList[i].eAniType = eType;
                // The part index selects the renderer, so it must be below the part count.
                pAnimList[i].pSprite = m_pSpriteList[pAnimList[i].nIndex];

                // Sprite data is keyed per part, so several tracks on the same part share one
                // frame map and their entries merge.
                if (!m_pSpriteContainer[(E_ANIMATION)nIndex].ContainsKey(nId))
                {
                    m_pSpriteContainer[(E_ANIMATION)nIndex][nId] = new Dictionary<int, UnitSpriteCreateData>();
                }

                // 반복값 확인
                if ((GetInt(terms[2], 0) == -1))
                {
                    // A repeat flag of -1 marks a repeating track; any other value marks a
                    // non-repeating one.
                    pAnimList[i].bRepeat = true;
                }
                else
                {
                    pAnimList[i].bRepeat = false;
                }

                pAnimList[i].nValue01 = GetInt(terms[3], 0);
                pAnimList[i].nValue02 = GetInt(terms[4], 0);
                // The line after the header holds the keyframe count.
                int animSize = GetInt(lines[nStringIndex + 1], 0);
                pAnimList[i].animCoordList = new AnimCoord[animSize];
                pAnimList[i].nLastFrame = 0;
                // Tracks the texture index in effect as keyframes go by, starting from the part's
                // own rectangle.
                int nModelNo = m_pModelCoord[pAnimList[i].nIndex].nCoordIndex;
                for (int j = 0; j < animSize; j++)
                {
                    if (j == 0)
                    {
                        nModelNo = m_pModelCoord[pAnimList[i].nIndex].nCoordIndex;
                    }
                    char[] delimiters2 = new char[] { ',' };
                    // Keyframe columns: frame, value, motion type and an index.
                    string[] terms2 = lines[nStringIndex + 2 + j].Split(delimiters2);
                    pAnimList[i].animCoordList[j] = new AnimCoord();
                    int nFrame = GetInt(terms2[0], 0);
                    float rate = GetFloat(terms2[1], 0f);
                    pAnimList[i].animCoordList[j].nFrame = nFrame;
                    pAnimList[i].animCoordList[j].fValue = rate;
                    // Sprite-changing and pivot keyframes record which sprite the part needs at
                    // that frame; createSprite later builds or reuses one per entry.
                    if (eType == E_ANIM_TYPE.E_CHANGE_SPRITE || eType == E_ANIM_TYPE.E_PIVOT_X || eType == E_ANIM_TYPE.E_PIVOT_Y)
                    {
                        if (!m_pSpriteContainer[(E_ANIMATION)nIndex][nId].ContainsKey(nFrame))
                        {
                            m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame] = new UnitSpriteCreateData();
                        }
                        m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nModelNo = nId;
                        m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nFrame = nFrame;
                        if (eType == E_ANIM_TYPE.E_CHANGE_SPRITE)
                        {
                            // A change-sprite value is a rectangle index, and it becomes the
                            // texture in effect for later pivot keyframes of this track.
                            nModelNo = (int)rate;
                            m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nTextureIndex = nModelNo;
                            m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotX = m_pModelCoord[pAnimList[i].nIndex].fPivotX;
                            m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotY = m_pModelCoord[pAnimList[i].nIndex].fPivotY;
                        }
                        else
                        {
                            // A pivot keyframe uses the texture in effect unless its entry already
                            // has one.
                            if (m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nTextureIndex == -1)
                            {
                                m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nTextureIndex = nModelNo;
                            }
                            if (eType == E_ANIM_TYPE.E_PIVOT_X)
                            {
                                // Pivot keyframes are pixel offsets from the model pivot. Example:
                                // model pivot X 20 and value 5 give 25. The other pivot axis is
                                // filled from the model when it still holds -1000.
                                m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotX = m_pModelCoord[pAnimList[i].nIndex].fPivotX + rate;
                                m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].bChangePivotX = true;
                                if (m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotY == -1000f)
                                {
                                    m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotY = m_pModelCoord[pAnimList[i].nIndex].fPivotY;
                                }
                            }
                            else if (eType == E_ANIM_TYPE.E_PIVOT_Y)
                            {
                                m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotY = m_pModelCoord[pAnimList[i].nIndex].fPivotY + rate;
                                m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].bChangePivotY = true;
                                if (m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotX == -1000f)
                                {
                                    m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].fPivotX = m_pModelCoord[pAnimList[i].nIndex].fPivotX;
                                }
                            }
                            nModelNo = m_pSpriteContainer[(E_ANIMATION)nIndex][nId][nFrame].nTextureIndex;
                        }
                    }
                    pAnimList[i].animCoordList[j].nType = (E_ANIM_MOTION_TYPE)GetInt(terms2[2], 0);
                    pAnimList[i].animCoordList[j].nIndex = GetInt(terms2[3], 0);
                    // Chosen once at load, so update calls the handler directly.
                    pAnimList[i].animCoordList[j].onAnimationUpdate = getAnimationFunction(eType
                                                                            , pAnimList[i].animCoordList[j].nType);
                    // A track's last frame is its largest keyframe frame.
                    if (pAnimList[i].animCoordList[j].nFrame > pAnimList[i].nLastFrame)
                    {
                        pAnimList[i].nLastFrame = pAnimList[i].animCoordList[j].nFrame;
                    }
                }
                // 시작 인덱스 구하기
                pAnimList[i].getStartIndex();

                nStringIndex += (animSize + 2);

                // An animation's last frame is the largest over its tracks. Example: tracks ending
                // at 12 and 20 give 20, so isLastFrame turns true at frame 21.
                if (pAnimList[i].nLastFrame > m_pLastFrame[(E_ANIMATION)nIndex])
                {
                    m_pLastFrame[(E_ANIMATION)nIndex] = pAnimList[i].nLastFrame;
                }
            }
            nIndex++;

            loadAnimationTextAsset(pAnimDataList, nIndex);
        }

        /// <summary>
        /// Drops the sprite references and empties every level of the container; the sprites stay
        /// in the shared list for other units.
        /// </summary>
        private void removeSpriteContainer()
        {
            if (m_pSpriteContainer == null)
                return;
            
            Dictionary<E_ANIMATION, Dictionary<int, Dictionary<int, UnitSpriteCreateData>>>.Enumerator enumerator = m_pSpriteContainer.GetEnumerator();
            while(enumerator.MoveNext())
            {
                Dictionary<int, Dictionary<int, UnitSpriteCreateData>>.Enumerator enumerator2 = enumerator.Current.Value.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    Dictionary<int, UnitSpriteCreateData>.Enumerator enumerator3 = enumerator2.Current.Value.GetEnumerator();
                    while(enumerator3.MoveNext())
                    {
                        UnitSpriteCreateData pData = enumerator3.Current.Value;
                        if (pData.pSprite != null)
                        {
                            pData.pSprite = null;
                        }
                    }
                    enumerator2.Current.Value.Clear();
                }
                enumerator.Current.Value.Clear();
            }
            m_pSpriteContainer.Clear();
            m_pSpriteContainer = null;
        }

        /// <summary>
        /// Gives each sprite-data entry a sprite in the container's enumeration order, reusing the
        /// previous entry's sprite when texture and pivots match and otherwise taking the next
        /// shared sprite or creating one.
        /// </summary>
        private void createSprite()
        {
            Dictionary<E_ANIMATION, Dictionary<int, Dictionary<int, UnitSpriteCreateData>>>.Enumerator enumerator = m_pSpriteContainer.GetEnumerator();
            // Carries over across parts and animations, so a match can reuse the sprite of the
            // previous part's last entry.
            UnitSpriteCreateData pTempCreateData = null;
            while (enumerator.MoveNext())
            {
                Dictionary<int, Dictionary<int, UnitSpriteCreateData>>.Enumerator enumerator2 = enumerator.Current.Value.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    Dictionary<int, UnitSpriteCreateData>.Enumerator enumerator3 = enumerator2.Current.Value.GetEnumerator();

                    // -1000 means no changed pivot has yet been seen for this part.
                    float fTempPivotX = -1000f;
                    float fTempPivotY = -1000f;
                    while(enumerator3.MoveNext())
                    {
                        UnitSpriteCreateData pData = enumerator3.Current.Value;

                        if (pTempCreateData != null)
                        {
                            // 일부 몸체 부위의 pivot 이 기본값으로 저장되는 경우가 있어,
                            // 변경되지 않은 pivot 은 이전 pivot 으로 판단하여 보정.
                            if (pData.fPivotX != m_pModelCoord[pData.nModelNo].fPivotX)
                            {
                                fTempPivotX = pData.fPivotX;
                            }
                            else if (pData.bChangePivotX == false && pData.fPivotX == m_pModelCoord[pData.nModelNo].fPivotX && fTempPivotX != -1000f)
                            {
                                pData.fPivotX = fTempPivotX;
                            }

                            if (pData.fPivotY != m_pModelCoord[pData.nModelNo].fPivotY)
                            {
                                fTempPivotY = pData.fPivotY;
                            }
                            else if (pData.bChangePivotY == false && pData.fPivotY == m_pModelCoord[pData.nModelNo].fPivotY && fTempPivotY != -1000f)
                            {
                                pData.fPivotY = fTempPivotY;
                            }

                            // Identical texture and pivots mean the same sprite, so no shared
                            // index is used.
                            if (pTempCreateData.nTextureIndex == pData.nTextureIndex && pTempCreateData.fPivotX == pData.fPivotX && pTempCreateData.fPivotY == pData.fPivotY)
                            {
                                pData.pSprite = pTempCreateData.pSprite;
                            }
                        }

                        if (pData.pSprite == null)
                        {
                            // Same append-or-reuse rule as in initModelCoord, continuing the same
                            // running index, so every instance must make the same sequence of
                            // requests.
                            if (UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName].Count <= m_nSpriteIndex)
                            {
                                // Rectangle and normalized pivot as in getSprite, using this
                                // entry's pivot.
                                pData.pSprite = Sprite.Create(m_pTexture, new Rect(m_pTextureCoord[pData.nTextureIndex].fX, m_pTextureCoord[pData.nTextureIndex].fY, m_pTextureCoord[pData.nTextureIndex].fWidth, m_pTextureCoord[pData.nTextureIndex].fHeight)
                                                                      , new Vector2(pData.fPivotX / m_pTextureCoord[pData.nTextureIndex].fWidth, (1f - pData.fPivotY / m_pTextureCoord[pData.nTextureIndex].fHeight)));
                                UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName].Add(pData.pSprite);
                            }
                            else
                            {
                                pData.pSprite = UnitSpriteRendererContainer.getInstance().SpriteList[m_pCharacterData.ResourceName][m_nSpriteIndex];
                            }

                            m_nSpriteIndex++;
                        }

                        // Becomes the comparison base for the next entry.
                        pTempCreateData = pData;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row at nId when in range; -1 or any other out-of-range id gives null,
        /// meaning no parent.
        /// </summary>
        private ModelCoord getParentModelCoord(int nId)
        {
            if (nId >= 0 && nId < m_pModelCoord.Count)
            {
                return m_pModelCoord[nId];
            }
            return null;
        }

        /// <summary>
        /// Maps a track type and a keyframe's motion type to the handler that applies it; an
        /// unknown motion type falls back to the linear handler.
        /// </summary>
        private onAnimationUpdate getAnimationFunction(E_ANIM_TYPE eAnimType, E_ANIM_MOTION_TYPE eAnimMotionType)
        {
            // 바뀌는 Sprite를 표시 하는 Update Function을 사용함.
            if (eAnimType == E_ANIM_TYPE.E_CHANGE_SPRITE)
            {
                return new onAnimationUpdate(setChangeSpriteAnimation);
            }
            // 깊이를 바꾸는 Update Function을 사용함.
            else if (eAnimType == E_ANIM_TYPE.E_CHANGE_DEPTH)
            {
                return new onAnimationUpdate(setChangeDepthAnimation);
            }
            // 이동에 대한 Update Function 사용함.
            else if (eAnimType == E_ANIM_TYPE.E_POSITION_X)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setPositionXAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstPositionXAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurvePositionXAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setPositionXAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_POSITION_Y)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setPositionYAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstPositionYAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurvePositionYAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setPositionYAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_PIVOT_X)
            {
                // Pivot 변경
                return new onAnimationUpdate(setChangeSpriteAnimation);
            }
            else if (eAnimType == E_ANIM_TYPE.E_PIVOT_Y)
            {
                // Pivot 변경
                return new onAnimationUpdate(setChangeSpriteAnimation);
            }
            else if (eAnimType == E_ANIM_TYPE.E_SCALE)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setScaleAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstScaleAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurveScaleAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setScaleAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_SCALE_X)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setScaleXAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstScaleXAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurveScaleXAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setScaleXAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_SCALE_Y)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setScaleYAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstScaleYAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurveScaleYAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setScaleYAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_ROTATION)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setRotationAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstRotationAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurveRotationAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setRotationAnimation);
                }
            }
            else if (eAnimType == E_ANIM_TYPE.E_ALPHA)
            {
                if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_LINEAR))
                {
                    return new onAnimationUpdate(setAlphaAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CONST))
                {
                    return new onAnimationUpdate(setConstAlphaAnimation);
                }
                else if (eAnimMotionType.Equals(E_ANIM_MOTION_TYPE.E_CURVE))
                {
                    return new onAnimationUpdate(setCurveAlphaAnimation);
                }
                else
                {
                    return new onAnimationUpdate(setAlphaAnimation);
                }
            }
            // Track types not listed above get null.
            return null;
        }

        /// <summary>
        /// Returns the renderer transform of part nId only once it exists in m_pSpriteList;
        /// otherwise the unit root.
        /// </summary>
        private Transform getParent(int nId)
        {
            if (nId >= 0 && nId < m_pSpriteList.Count)
            {
                return m_pSpriteList[nId].transform;
            }
            return m_pParent;
        }

        /// <summary>
        /// 실수 값 받아오기
        /// </summary>
        /// <returns>실수 값</returns>
        private float GetFloat(string stringValue, float defaultValue)
        {
            // All callers pass 0, and a failed TryParse also leaves 0 in its out value, so
            // unreadable text reads as 0.
            float convertedValue = defaultValue;
            float.TryParse(stringValue, out convertedValue);
            return convertedValue;
        }

        /// <summary>
        /// 정수 값 받아오기
        /// </summary>
        /// <param name="stringValue">해당 문자열</param>
        /// <param name="defaultValue">기본값</param>
        /// <returns>정수 값</returns>
        private int GetInt(string stringValue, int defaultValue)
        {
            // Same as GetFloat, for integers.
            int convertedValue = defaultValue;
            int.TryParse(stringValue, out convertedValue);
            return convertedValue;
        }

        /// <summary>
        /// X 방향 위치 변경 (Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setPositionXAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float posX = 0f;
            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                // The interpolated pixel offset over 100 is added to the model X. Example:
                // keyframes (0, 0) and (10, 100) at frame 5 give model X plus 0.5.
                posX = m_pModelCoord[pAnimationData.nIndex].fX + (getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) * 0.01f);
            }
            else
            {
                posX = m_pModelCoord[pAnimationData.nIndex].fX + (pAnimCoord.fValue * 0.01f);
            }

            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.x = posX;
            pAnimationData.pSprite.transform.localPosition = localPos;

            // Steps to the next segment when the following update reaches the next keyframe; on
            // the last keyframe it steps past the end.
            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Y 방향 위치 변경(Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setPositionYAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float posY = 0f;
            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                // As for X, but negated.
                posY = m_pModelCoord[pAnimationData.nIndex].fY + (getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) * -0.01f);
            }
            else
            {
                posY = m_pModelCoord[pAnimationData.nIndex].fY + (pAnimCoord.fValue * -0.01f);
            }

            Vector3 localPos = pAnimationData.pSprite.transform.localPosition;
            localPos.y = posY;
            pAnimationData.pSprite.transform.localPosition = localPos;

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// 크기 변경 (Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setScaleAnimation(AnimationData pAnimationData)
        {
            // Needs a next keyframe and stops changing the scale on the last one.
            if (pAnimationData.nCurrentAniIndex + 1 >= pAnimationData.animCoordList.Length)
            {
                return;
            }

            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            int frame = (int)pAnimationData.nCurrentFrame;
            float scalex = 0f;
            float scaley = 0f;

            if (pAnimCoordNext != null)
            {
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                // Example: model scale 1, keyframes 1000 and 500 over frames 0 to 10 and rate 1000
                // give 0.75 at frame 5.
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fScaleRate;
                scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fScaleRate;
            }
            else if (pAnimCoord.fValue == 0f)
            {
                scalex = 0f;
            }
            else
            {
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * pAnimCoord.fValue / m_fScaleRate;
            }

            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// X 방향의 크기 변경(Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setScaleXAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float scalex = 0f;

            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame >= pAnimCoordNext.nFrame)
                {
                    frame = (int)pAnimCoordNext.nFrame;
                    scalex = pAnimCoordNext.fValue;
                }
                else
                {
                    scalex = (m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fScaleRate);
                }
            }
            else if (pAnimCoord.fValue == 0)
            {
                scalex = 0f;
            }
            else
            {
                // The last keyframe holds model scale times value over the rate.
                scalex = m_pModelCoord[pAnimationData.nIndex].fScaleX * pAnimCoord.fValue / m_fScaleRate;
            }
            
            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.x = scalex;
            pAnimationData.pSprite.transform.localScale = localScale;

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

		/// <summary>
        /// Y 방향의 크기 변경(Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setScaleYAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float scaley = 0f;

            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                // Y counterpart, with the frame clamped as in the other handlers.
                scaley = (m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fScaleRate);
            }
            else if (pAnimCoord.fValue == 0)
            {
                scaley = 0f;
            }
            else
            {
                scaley = m_pModelCoord[pAnimationData.nIndex].fScaleY * pAnimCoord.fValue / m_fScaleRate;
            }

            Vector3 localScale = pAnimationData.pSprite.transform.localScale;
            localScale.y = scaley;
            pAnimationData.pSprite.transform.localScale = localScale;

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// 회전 변경
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setRotationAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }
            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float rotation = 0f;
            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                // Example: model rotation 0, m_fRotation 1 and keyframes 0 and 90 over frames 0 to
                // 10 give -45 at frame 5, before the mirror flip.
                rotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fRotation) * -1;
            }
            else
            {
                if (pAnimCoord.fValue == 0)
                {
                    rotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
                }
                else
                {
                    rotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (pAnimCoord.fValue / m_fRotation) * -1;
                }
            }

            // 회전시 부모의 객체가 뒤집혔단 여부를 확인 하여 자신의 객체도 뒤집혀 출력 되도록 수정
            float nFlag = 1f;
            // The sign flip walks up to 21 ancestors, as in the other rotation handlers.
            int i = 0;
            ModelCoord pParent = m_pModelCoord[pAnimationData.nIndex].pParent;
            while (pParent != null)
            {
                if (pParent.pSprite.transform.localScale.x < 0)
                {
                    nFlag = nFlag * (-1);
                }

                if (i++ >= 20)
                    break;

                pParent = pParent.pParent;
            }
            rotation = rotation * nFlag;
            pAnimationData.pSprite.transform.localRotation = Quaternion.Euler(0, 0, rotation);

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// 투명도 변경 (Linear)
        /// </summary>
        /// <param name="pAnimationData">Animation data.</param>
        private void setAlphaAnimation(AnimationData pAnimationData)
        {
            AnimCoord pAnimCoord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
            if (pAnimationData.nCurrentFrame < pAnimCoord.nFrame)
            {
                return;
            }

            AnimCoord pAnimCoordNext = null;

            if (pAnimationData.nCurrentAniIndex < pAnimationData.animCoordList.Length - 1)
            {
                pAnimCoordNext = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex + 1];
            }

            float alpha = 0f;

            if (pAnimCoordNext != null)
            {
                int frame = (int)pAnimationData.nCurrentFrame;
                if (frame > pAnimCoordNext.nFrame) frame = (int)pAnimCoordNext.nFrame;

                alpha = (getValue(pAnimCoord.nFrame, pAnimCoordNext.nFrame, pAnimCoord.fValue, pAnimCoordNext.fValue, frame) / m_fAlpha);
            }
            else if (pAnimCoord.fValue == 0)
            {
                alpha = 0f;
            }
            else
            {
                alpha = (pAnimCoord.fValue / m_fAlpha);
            }

            // As in the other alpha handlers, visibility follows this keyframe's own value, not
            // the interpolated alpha.
            if (pAnimCoord.fValue == 0)
            {
                pAnimationData.pSprite.gameObject.SetActive(false);
            }
            else
            {
                pAnimationData.pSprite.gameObject.SetActive(true);
                Color color = pAnimationData.pSprite.color;
                color.a = alpha;
                pAnimationData.pSprite.color = color;

                for (int i = 0; i < m_pModelCoord[pAnimationData.nIndex].pChild.Count; i++)
                {
                    m_pModelCoord[pAnimationData.nIndex].pChild[i].pSprite.color = color;
                }
            }

            if (pAnimCoordNext != null && (pAnimationData.nCurrentFrame + 1) >= pAnimCoordNext.nFrame)
            {
                pAnimationData.nCurrentAniIndex++;
            }
            else if (pAnimCoordNext == null)
            {
                pAnimationData.nCurrentAniIndex++;
            }
        }

        /// <summary>
        /// Linear interpolation: the value at x on the line from (a, c) to (b, d). Example: a 0, b
        /// 10, c 0, d 100 and x 5 give 50. Equal a and b divide by zero, which in float arithmetic
        /// yields infinity or NaN.
        /// </summary>
        public float getValue(float a, float b, float c, float d, float x)
        {
            float value = (((d - c) / (b - a)) * (x - a)) + c;
            return value;
        }
	}
}
