/*
 * Plain data holders for building unit sprites and animating them, plus AnimationData, which steps
 * through an array of AnimCoord entries. Each AnimationData.Update call invokes the current
 * entry's onAnimationUpdate callback with the AnimationData itself, then adds the step to
 * nCurrentFrame. Update never advances nCurrentAniIndex on its own; only the callback or outside
 * code moves it forward. resetFrame returns playback to its start, and the remove methods only
 * null out references and delegates.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using com.alrivex.battlecat;

namespace com.alrivex.battlecat.game.unit
{
    // [!UnitSpriteCreateData: 通过Resources动态加载单位图片，添加资源数据，用以制作SpriteSheet]
    public class UnitSpriteCreateData
    {
        public int nModelNo; // [!图片编号]
        public Sprite pSprite; // [!单一图片资源]
        public float fPivotX = -1000; // [!修改图片PivotX值]
        public float fPivotY = -1000; // [!修改图片PivotY值]
        public int nFrame; // [!动画播放速率]
        public bool bChangePivotX; // [!重置图片PivotX值为0.5]
        public bool bChangePivotY; // [!重置图片PivotY值为0.5]
        public int nTextureIndex = -1; // [!复用Spritesheet时的序列ID]
    }

    // [!TextureCoord: Json解析内容， 通过数值计算，获得SpriteSheet.Sprite中使用的Sprite.Rect]
    public class TextureCoord
    {
        public float fX; // [!当前动作的精灵图数据: X坐标]
        public float fY; // [!当前动作的精灵图数据: Y坐标]
        public float fWidth; // [!当前动作的精灵图数据: 宽度]
        public float fHeight; // [!当前动作的精灵图数据: 高度]
        public string szName; // [!当前动作的精灵图数据: 数据名称]
    }

    // [!ModelCoord: Json解析内容， 通过数值计算，修改精灵图显示，可作用于Animator(PinImage && PinSprite)]
    public class ModelCoord
    {
        public TextureCoord textureCoord; // [!TextureCoord数据]
        public SpriteRenderer pSprite; // [!采用Sprite作为显示对象]
        public Image pImage; // [!针对Sprite性能问题，采用UGUI方式显示图片]
        public Sprite pInitSprite; // [!Image默认Sprite, 重置显示图片]
        public RectTransform pRect; // [!Image显示宽/高, 由Render.bound提供]
        public ModelCoord pParent; // [!父节点数据]
        public List<ModelCoord> pChild = new List<ModelCoord>(); // [!子节点数据，可能用不上]

        public int nId; // [!用以标记是Parent, 还是Child]
        public int nNo; // [!ModelPart Number]
        public int nCoordIndex; // [!TextureCoord/ Sprite 元素id]
        public int nOriginDepth; //[!原始Depth]
        public int nDepth; // [!图片显示层级]
        public float fX; // [!X轴坐标]
        public float fY; // [!Y轴坐标]
        public float fPivotX; // [!预留数据]
        public float fPivotY; // [!预留数据]
        public float fScaleX; // [!X轴缩放]
        public float fScaleY; // [!Y轴缩放]
        public float fRotation; // [!旋转角度]
        public float fAlpha; // [!颜色Alpha值]
        public E_BLEND eBlend; // [!透明度]
        public String szName; // [!名称]
        /// <summary>
        /// Clears references only; the Unity objects themselves are not destroyed here.
        /// </summary>
        public void remove()
        {
            if(pSprite != null)
            {
                pSprite = null;
            }
            if(pImage != null)
            {
                pImage = null;
            }
                
            if(pInitSprite != null)
                pInitSprite = null;

            pRect = null;
            pParent = null;
        }
    }

    // [!AnimCoord: Json解析内容， Animation中使用的各种Delegate方法]
    public class AnimCoord
    {
        public onAnimationUpdate onAnimationUpdate; // [!动画更新，刷新图片、闪烁、震动、上下翻滚等在此方法中添加]
        public int nFrame; // [!播放时间]
        public float fValue; // [!预留数据]
        public E_ANIM_MOTION_TYPE nType; // [!播放动画类型， 默认为0]
        public int nIndex; // [!记录Ani帧参数]
        /// <summary>
        /// Drops the callback so this entry no longer holds its delegate target.
        /// </summary>
        public void remove()
        {
            if(onAnimationUpdate != null)
                onAnimationUpdate = null;
        }
    }

    // [!AnimationData: Json解析内容， Json解析UnitString]
    public class AnimationData
    {
        public int nIndex; // [!动画索引]     
        public AnimCoord[] animCoordList; // [!一组动画数据]
        public SpriteRenderer pSprite; // [!图片数据]
        public Image pImage; // [!UGUI数据]
        public Canvas pCanvas; // [!UGUI Canvas数据，用于调整显示层级Depth]
        public RectTransform pRectTransform; // [!UGUI rect transform数据，用于调整rect与图片大小一致]
        public E_ANIM_TYPE eAniType; // [!单次播放，还是循环播放]
        public bool bRepeat; // [!循环播放标记]
        public int nValue01;
        public int nValue02;
        public int nCurrentFrame; // [!一组动画的当前帧数据]
        public onEndUnitAnimation onEndUnitAnimation; // [!一组动画播放结束接口]
        private int m_nCurrentAniIndex; // [!一组动画的第几帧数据]
        private bool m_bLastFrame = false; // [!一组动画播放是否结束]
        public int nLastFrame;

        /// <summary>
        /// Plain pass-through with no bounds check; Update treats an index at or past
        /// animCoordList.Length as the end of the group.
        /// </summary>
        public int nCurrentAniIndex
        {
            get
            {
                return m_nCurrentAniIndex;
            }
            set
            {
                m_nCurrentAniIndex = value;
            }
        }

        /// <summary>
        /// Does nothing while pSprite is null, so an instance that only has pImage never advances.
        /// </summary>
        public virtual void Update(int nFrame = 1)
        {
            if(this.pSprite == null)
            {
                return;
            }

            // Once the end is reached without bRepeat, every later call returns here until
            // resetFrame clears the flag.
            if(m_bLastFrame && !bRepeat)
            {
                return;
            }

            // On repeat, playback restarts at entry 0; if that entry's nFrame is negative, for
            // example -3, nCurrentFrame starts at -3. Unlike resetFrame, this path does not call
            // getStartIndex.
            if(this.m_bLastFrame)
            {
                if(bRepeat)
                {
                    this.nCurrentFrame = 0;
                    this.nCurrentAniIndex = 0;
                    if(this.animCoordList[0].nFrame < 0)
                    {
                        this.nCurrentFrame = this.animCoordList[0].nFrame;
                    }
                    this.m_bLastFrame = false;
                }
            }
            else if(this.m_nCurrentAniIndex >= this.animCoordList.Length)
            {
                this.m_bLastFrame = true;
                return;
            }

            // The callback gets this instance, so it can read nCurrentFrame and move
            // nCurrentAniIndex for the next call.
            if(this.animCoordList[nCurrentAniIndex].onAnimationUpdate != null)
            {
                this.animCoordList[nCurrentAniIndex].onAnimationUpdate(this);
            }
            // The default step is 1; a larger step advances several frames in one call.
            nCurrentFrame += nFrame;
        }

        /// <summary>
        /// The check is strictly greater, so with nLastFrame 10 it is false at 10 and true at 11.
        /// </summary>
        public bool isLastFrame()
        {
            return this.nCurrentFrame > nLastFrame;
        }

        /// <summary>
        /// Moves the index to the last of the leading entries with a negative nFrame and stops at
        /// the first non-negative one. For frames [-1, -2, 5] the index becomes 1; when entry 0 is
        /// non-negative, or the list is null, the index is left as it was.
        /// </summary>
        public void getStartIndex()
        {
            if(this.animCoordList == null)
                return;

            for(int i = 0; i < this.animCoordList.Length; i++)
            {
                if(this.animCoordList[i].nFrame < 0)
                    this.nCurrentAniIndex = i;
                else
                    break;
            }
        }

        /// <summary>
        /// The index is zeroed before getStartIndex because that method leaves it untouched when
        /// there are no leading negative entries.
        /// </summary>
        public void resetFrame()
        {
            this.nCurrentFrame = 0;
            this.nCurrentAniIndex = 0;
            this.m_bLastFrame = false;
            this.getStartIndex();
        }

        /// <summary>
        /// Counters are kept. With pSprite nulled, a later Update returns early instead of reading
        /// the null animCoordList.
        /// </summary>
        public void remove()
        {
            if(onEndUnitAnimation != null)
                onEndUnitAnimation = null;

            if(pImage != null)
                pImage = null;

            if(pCanvas!= null)
                pCanvas= null;
            pRectTransform= null;
            if(pSprite != null)
                pSprite = null;

            animCoordList = null;
        }
    }
}
