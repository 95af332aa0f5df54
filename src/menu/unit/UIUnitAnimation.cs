/*
 * Plays a keyframed, multi-part sprite animation inside a UI hierarchy. On Awake, init reads an
 * atlas rectangle table, a part table and one key table per animation from text assets. It builds
 * one GameObject per part and pre-builds every sprite that the sprite and pivot keys need into
 * m_pSpriteContainer. Each Update steps every track of the current animation. Every key carries a
 * handler chosen by getAnimationFunction, and the handlers combine a part's rest values in
 * m_pModelCoord with the key value to set position, scale, rotation, alpha, sprite or depth. Depth
 * keys set m_bSort so sortOrderLayer reorders sibling indices by depth.
 */
using System.Collections.Generic;
using System;

using com.alrivex.battlecat.game;
using com.alrivex.battlecat.game.unit;

using UnityEngine;

using UnityEngine.UI;

namespace com.alrivex.battlecat.menu.unit
{
	public class UIUnitAnimation : MonoBehaviour
	{
		/// <summary>
		/// Atlas image that every part sprite is cut from; its height is needed to flip atlas
		/// rectangles to bottom-up Y in initTextureCoord.
		/// </summary>
		public Texture2D m_Texture;
		public TextAsset m_TextureInfo;
		public TextAsset m_UnitModel;

		/// <summary>
		/// Key tables, one per animation; the array index becomes the E_ANIMATION key, so element 0
		/// is the animation playback starts on.
		/// </summary>
		public TextAsset[] m_AnimDataList;

		/// <summary>
		/// UI parent that part 0 is attached to; every other part is attached under part 0.
		/// </summary>
		public RectTransform m_Parent;
		public float m_fScale;
		private Texture2D m_pTexture;

		/// <summary>
		/// Tracks of each animation, keyed by E_ANIMATION; each AnimationData drives one property
		/// of one part.
		/// </summary>
		private Dictionary<E_ANIMATION,List<AnimationData>> m_pAnimList;
		/// <summary>
		/// Atlas rectangles in Unity texture space, indexed by the atlas index stored in parts and
		/// sprite keys.
		/// </summary>
		private List<TextureCoord> m_pTextureCoord;
		/// <summary>
		/// Parts in file order; the list index is both the part index used by tracks and the id
		/// that children use to name their parent.
		/// </summary>
		private List<ModelCoord> m_pModelCoord;
		/// <summary>
		/// The same part objects as m_pModelCoord, reordered by depth in sortOrderLayer so that
		/// list position becomes sibling index.
		/// </summary>
		private List<ModelCoord> m_pSortModelCoord;
		/// <summary>
		/// SpriteRenderer of each part, in the same order as m_pModelCoord; element 0's transform
		/// is the parent of every later part.
		/// </summary>
		private List<SpriteRenderer> m_pSpriteList;

		/// <summary>
		/// Prebuilt sprites per animation, then per part index, then per key frame; filled by
		/// loadAnimationTextAsset and given sprites by createSprite.
		/// </summary>
		private Dictionary<E_ANIMATION,Dictionary<int,Dictionary<int,UnitSpriteCreateData>>> m_pSpriteContainer;

		private RectTransform m_pParent;
		/// <summary>
		/// Reset to 0 by init and incremented once per Update after the tracks run.
		/// </summary>
		private int m_nFrame;
		private E_ANIMATION m_eCurrentAnimation;
		private float m_fTextureHeight;
		/// <summary>
		/// Divisor for raw scale values, replaced by the part table's footer; a raw scale equal to
		/// it gives scale 1.
		/// </summary>
		private float m_fScaleRate = 100;
		/// <summary>
		/// Divisor for raw rotation values; initModelCoord sets it to 10 when the footer says 3600,
		/// otherwise to 1.
		/// </summary>
		private float m_fRotation = 100;
		/// <summary>
		/// Divisor for raw alpha values, replaced from the part table footer; raw 255 over a
		/// divisor of 255 gives alpha 1.
		/// </summary>
		private float m_fAlpha = 255;
		/// <summary>
		/// Layer base for sortingOrder in resetAnimationPosition, multiplied by 1000 before a
		/// part's depth is added.
		/// </summary>
		private int m_nDepth;
		/// <summary>
		/// Set as the last step of init; Update does nothing until then.
		/// </summary>
		private bool m_bLoadComplete;
		/// <summary>
		/// Requests a depth re-sort; set by initModelCoord and by depth keys.
		/// </summary>
		private bool m_bSort;
		
		/// <summary>
		/// Parsing and object creation happen in Awake, so the parts exist before the first Update;
		/// the serialized fields must be assigned by then.
		/// </summary>
		private void Awake()
		{
			init();
		}
		public void Update()
		{
			if(!m_bLoadComplete)	return;
			if(m_pAnimList==null)		return;

			// Only the current animation's tracks run, and init sets it to E_ANIM_0. The indexer
			// throws KeyNotFoundException if no key table was loaded for that animation.
			List<AnimationData> list = m_pAnimList[m_eCurrentAnimation];
			if(list==null)
				return;
			for(int i=0;i<list.Count;i++)
			{
				// Tracks are stepped by one unit per Update call rather than by elapsed time, so
				// playback speed follows the frame rate.
				list[i].Update(1);
			}
			m_nFrame++;
			// Sorting runs after all tracks, so depth keys applied in this Update take effect in
			// the same frame.
			sortOrderLayer();
		}
		
		/// <summary>
		/// Makes sibling order match depth. UI draws later siblings on top, so the part with the
		/// largest nDepth is drawn last. List.Sort is not stable, so parts of equal depth may swap
		/// order between sorts.
		/// </summary>
		public void sortOrderLayer()
		{
			if(!m_bSort)	return;
		
			m_pSortModelCoord.Sort(CompareClass);
			for(int i=0;i<m_pSortModelCoord.Count;i++)
			{
				m_pSortModelCoord[i].pRect.SetSiblingIndex(i);
			}
		}
		
		/// <summary>
		/// Ascending order by nDepth: depths 3, 1, 2 sort to 1, 2, 3 and become sibling indices 0,
		/// 1, 2.
		/// </summary>
		private int CompareClass(ModelCoord c1,ModelCoord c2)
		{
			if(c1.nDepth>c2.nDepth)
				return 1;
			else if(c1.nDepth<c2.nDepth)
				return -1;
			else
				return 0;
		}
		
		/// <summary>
		/// Handler for sprite-change and pivot keys. Once the track reaches the key's frame, it
		/// swaps in the sprite prebuilt for that frame, applies its pivot, then moves to the next
		/// key.
		/// </summary>
		private void setChangeSpriteAnimation(AnimationData pAnimationData)
		{
			// Past the last key the part keeps its last sprite.
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			// Waits until the track reaches this key's frame.
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			try
			{
				// The lookup uses nCurrentFrame, not coord.nFrame, so an entry is found only when
				// the current frame equals a key frame. A missing entry throws
				// KeyNotFoundException, which is swallowed; the key index still advances and the
				// previous sprite stays shown.
				Dictionary<int,UnitSpriteCreateData> container = m_pSpriteContainer[m_eCurrentAnimation][pAnimationData.nIndex];
				pAnimationData.pImage.sprite = container[pAnimationData.nCurrentFrame].pSprite;
				// The pivot is normalized to the atlas rectangle and Y is flipped because pivots
				// are measured from the top: pivot (20, 10) in a 40x40 rectangle gives (0.5,
				// 0.75).
				pAnimationData.pRectTransform.pivot = new Vector2(container[pAnimationData.nCurrentFrame].fPivotX/m_pTextureCoord[container[pAnimationData.nCurrentFrame].nTextureIndex].fWidth,1-(container[pAnimationData.nCurrentFrame].fPivotY/m_pTextureCoord[container[pAnimationData.nCurrentFrame].nTextureIndex].fHeight));
			}catch(KeyNotFoundException) {}

			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Depth key: when reached, the part's depth becomes the key value truncated to int (2.9
		/// gives 2), and a re-sort is requested for the end of this Update.
		/// </summary>
		private void setChangeDepthAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			m_pModelCoord[pAnimationData.nIndex].nDepth = (int)coord.fValue;
			m_bSort = true;
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Constant X key: at the key frame the part jumps to its rest X plus the key value and
		/// holds there until another key writes X; nothing is interpolated.
		/// </summary>
		private void setConstPositionXAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			float fx = 0;

			fx = m_pModelCoord[pAnimationData.nIndex].fX + coord.fValue;

			// Only x is replaced, so Y and Z written by other tracks are kept.
			Vector3 tempPos = pAnimationData.pSprite.transform.localPosition;
			tempPos.x = fx;
			pAnimationData.pSprite.transform.localPosition = tempPos;
			
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Constant Y key, like the X one but with the key value negated, matching how
		/// initModelCoord negates Y read from the part table: rest Y -30 and key 10 give -40.
		/// </summary>
		private void setConstPositionYAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			float fy = 0;

			fy = m_pModelCoord[pAnimationData.nIndex].fY + coord.fValue*(-1);
			
			Vector3 tempPos = pAnimationData.pSprite.transform.localPosition;
			tempPos.y = fy;
			pAnimationData.pSprite.transform.localPosition = tempPos;
			
			pAnimationData.nCurrentAniIndex++;
		}

		/// <summary>
		/// Constant scale key: both axes become the rest scale times value / m_fScaleRate. With
		/// rate 1000, rest scale 1 and key 500, the part is drawn at 0.5.
		/// </summary>
		private void setConstScaleAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			float fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * (coord.fValue)/m_fScaleRate;
			float fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * (coord.fValue)/m_fScaleRate;
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.x = fx;
			tempScale.y = fy;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Constant X scale key; same formula as the uniform one, applied to X only.
		/// </summary>
		private void setConstScaleXAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			
			float fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * (coord.fValue)/m_fScaleRate;
			
			// A zero key gives 0 through this branch even when m_fScaleRate is 0, where the
			// division above would give NaN.
			if(coord.fValue==0)
			{
				fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * (coord.fValue);
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.x = fx;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Constant Y scale key, the Y counterpart of setConstScaleXAnimation.
		/// </summary>
		private void setConstScaleYAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;

			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			
			float fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * (coord.fValue)/m_fScaleRate;
			
			if(coord.fValue==0)
			{
				fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * (coord.fValue);
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.y = fy;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			pAnimationData.nCurrentAniIndex++;
		}
		
		/// <summary>
		/// Constant rotation key: sets rest rotation minus value / m_fRotation, in degrees about Z.
		/// Rest 15, key 450 and divisor 10 give 15 - 45 = -30. A zero key restores the rest
		/// rotation.
		/// </summary>
		private void setConstRotationAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;

			float fRotation = 0;
			if(coord.fValue==0)
			{
				fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
			}
			else
			{
				fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (coord.fValue/m_fRotation)*(-1);
			}
			
			// Walks the model parents (pParent), not the transform parents, and flips the
			// rotation's sign once for each parent currently scaled negatively in X; two such
			// parents cancel.
			float tempFlip = 1;
			int nCount = 0;
			ModelCoord pModelCoord = m_pModelCoord[pAnimationData.nIndex].pParent;
			while(true)
			{
				if(pModelCoord==null)
					break;
				
				if(pModelCoord.pSprite.transform.localScale.x<0)
				{
					tempFlip = tempFlip * -1;
				}
				// Stops after 21 parents, so a pParent chain that loops back cannot spin forever.
				if(nCount++>=20)
					break;
				pModelCoord = pModelCoord.pParent;
			}
			
			fRotation = fRotation * tempFlip;
		
			Quaternion q = new Quaternion();
			q = Quaternion.Euler(0,0,fRotation);

			pAnimationData.pSprite.transform.localRotation = q;
			
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Constant alpha key: key value / m_fAlpha becomes the alpha of this part's Image and of
		/// its direct children's Images. Raw 128 over 255 gives about 0.5.
		/// </summary>
		private void setConstAlphaAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;

			float fAlpha = 0;
			
			if(coord.fValue==0)
			{
				fAlpha = 0;
			}
			else
			{
				fAlpha = (coord.fValue)/m_fAlpha;
			}

			// A zero key hides the part by deactivating its GameObject instead of setting alpha 0;
			// deactivating part 0 also hides every other part, since they are parented under it.
			if(coord.fValue==0)
			{
				pAnimationData.pSprite.gameObject.SetActive(false);
			}
			else
			{
				pAnimationData.pSprite.gameObject.SetActive(true);

				pAnimationData.pImage.color = new Color(1,1,1,fAlpha);
				// Only direct children in pChild get the alpha; grandchildren keep theirs.
				for(int i=0;i<m_pModelCoord[pAnimationData.nIndex].pChild.Count;i++)
				{
					m_pModelCoord[pAnimationData.nIndex].pChild[i].pImage.color = new Color(1,1,1,fAlpha);
				}
			}
			
			pAnimationData.nCurrentAniIndex++;
		}
		/// <summary>
		/// Curve X track: between this key and the next it interpolates with getValue, which is a
		/// straight line, so it moves exactly like setPositionXAnimation.
		/// </summary>
		private void setCurvePositionXAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			// coord2 stays null on the last key.
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fx = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				// Clamping keeps the value from overshooting the next key when the current frame
				// has passed it.
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				// Keys (frame 0, value 0) and (frame 10, value 50) give rest X + 20 at frame 4.
				fx = m_pModelCoord[pAnimationData.nIndex].fX + getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame);
			}
			else
			{
				fx = m_pModelCoord[pAnimationData.nIndex].fX + coord.fValue;
			}
			
			Vector3 pos = pAnimationData.pSprite.transform.localPosition;
			pos.x = fx;
			pAnimationData.pSprite.transform.localPosition = pos;
			
			if(coord2!=null)
			{
				// The index moves on the frame before the next key (frame 9 in the example), so at
				// frame 10 the next segment starts from that key's exact value. The last key is
				// applied once, and then the index moves past the end.
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Curve Y, the Y counterpart of setCurvePositionXAnimation, with the interpolated value
		/// negated like every Y key.
		/// </summary>
		private void setCurvePositionYAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fy = 0;
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fy = m_pModelCoord[pAnimationData.nIndex].fY + getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)*(-1);
			}
			else
			{
				fy = m_pModelCoord[pAnimationData.nIndex].fY + coord.fValue*(-1);
			}
			
			Vector3 pos = pAnimationData.pSprite.transform.localPosition;
			pos.y = fy;
			pAnimationData.pSprite.transform.localPosition = pos;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}

		/// <summary>
		/// Curve scale needs a following key: on the last key it returns without changing scale or
		/// advancing, unlike the curve X and Y handlers. Both axes use the same interpolated
		/// factor.
		/// </summary>
		private void setCurveScaleAnimation(AnimationData pAnimationData)
		{
			if(pAnimationData.nCurrentAniIndex+1>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			int frame = pAnimationData.nCurrentFrame;
			if(frame>coord2.nFrame)
				frame = coord2.nFrame;
			
			// With rate 100, rest scale 1 and keys of 100 at frame 0 and 200 at frame 10, frame 5
			// gives 150 / 100 = 1.5.
			float fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			float fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			
			Vector3 pos = pAnimationData.pSprite.transform.localScale;
			pos.x = fx;
			pos.y = fy;
			pAnimationData.pSprite.transform.localScale = pos;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Curve X scale: interpolates between keys, and on the last key applies that key once,
		/// with a zero value giving width 0.
		/// </summary>
		private void setCurveScaleXAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fx = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			}
			else
			{
				if(coord.fValue==0)
				{
					fx = 0;
				}
				else
				{
					fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * (coord.fValue)/m_fScaleRate;
				}
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.x = fx;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Curve Y scale; mirrors setCurveScaleXAnimation on the Y axis.
		/// </summary>
		private void setCurveScaleYAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fy = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			}
			else
			{
				if(coord.fValue==0)
				{
					// With no following key, a zero Y key collapses the height to 0, as the X variant
					// collapses the width.
					fy = 0;
				}
				else
				{
					fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * (coord.fValue)/m_fScaleRate;
				}
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.y = fy;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}

		/// <summary>
		/// Curve rotation: an interpolated rotation relative to rest, followed by the same sign
		/// flip for mirrored model parents as in the constant handler.
		/// </summary>
		private void setCurveRotationAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fRotation = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fRotation)*(-1);
			}
			else
			{
				if(coord.fValue==0)
				{
					fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
				}
				else
				{
					fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (coord.fValue/m_fRotation)*(-1);
				}
			}
			
			float tempFlip = 1;
			int nCount = 0;
			// Same parent walk as setConstRotationAnimation, capped at 21 parents.
			ModelCoord pModelCoord = m_pModelCoord[pAnimationData.nIndex].pParent;
			while(true)
			{
				if(pModelCoord==null)
					break;
				
				if(pModelCoord.pSprite.transform.localScale.x<0)
				{
					tempFlip = tempFlip * -1;
				}
				if(nCount++>=20)
					break;
				pModelCoord = pModelCoord.pParent;
			}
			
			fRotation = fRotation * tempFlip;
			
			Quaternion q = new Quaternion();
			q = Quaternion.Euler(0,0,fRotation);
			
			pAnimationData.pSprite.transform.localRotation = q;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Curve alpha interpolates alpha between keys, but visibility follows only the current
		/// key: a zero current key hides the part for its whole segment, even while fading toward a
		/// non-zero next key.
		/// </summary>
		private void setCurveAlphaAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fAlpha = 0;
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;

				// Keys of 255 at frame 0 and 0 at frame 10 with divisor 255 give 153 / 255 = 0.6
				// at frame 4.
				fAlpha = getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fAlpha;
			}
			else
			{

				if(coord.fValue==0)
				{
					fAlpha = 0;
				}
				else
				{
					fAlpha = (coord.fValue)/m_fAlpha;
				}
			}

			if(coord.fValue==0)
			{
				pAnimationData.pSprite.gameObject.SetActive(false);
			}
			else
			{
				pAnimationData.pSprite.gameObject.SetActive(true);

				// As in the constant mode, the fade tints the Image, which is what is shown.
				pAnimationData.pImage.color = new Color(1,1,1,fAlpha);
				for(int i=0;i<m_pModelCoord[pAnimationData.nIndex].pChild.Count;i++)
				{
					m_pModelCoord[pAnimationData.nIndex].pChild[i].pImage.color = new Color(1,1,1,fAlpha);
				}
			}


			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}

		/// <summary>
		/// Builds everything in dependency order. The texture height is needed by atlas parsing for
		/// the Y flip. Atlas rectangles come before parts, which look up their rectangle. Parts and
		/// their objects come before key tables, which bind tracks to part objects. Key tables come
		/// before createSprite, which fills their sprite entries.
		/// </summary>
		public void init()
		{
			m_pTextureCoord = new List<TextureCoord>();
			m_pModelCoord = new List<ModelCoord>();
			m_pSortModelCoord = new List<ModelCoord>();
			m_pSpriteList = new List<SpriteRenderer>();
			m_pSpriteContainer = new Dictionary<E_ANIMATION, Dictionary<int, Dictionary<int,UnitSpriteCreateData>>>();
			m_pAnimList = new Dictionary<E_ANIMATION,List<AnimationData>>();
			m_pParent = m_Parent;
			m_pTexture = m_Texture;
			m_fTextureHeight = m_Texture.height;
			// Playback starts on the animation loaded from m_AnimDataList[0].
			m_eCurrentAnimation = E_ANIMATION.E_ANIM_0;
			initTextureCoord(m_TextureInfo);
			initModelCoord(m_UnitModel,m_Texture);
			// Loads every key table, starting at index 0.
			loadAnimationTextAsset(m_AnimDataList,0);
			createSprite();
			m_nFrame = 0;
			m_bLoadComplete = true;
		}
		
		/// <summary>
		/// Parses atlas rectangles into m_pTextureCoord in file order, so a rectangle's position in
		/// the file is the index that parts and keys use.
		/// </summary>
		private void initTextureCoord(TextAsset pTextureInfo)
		{
			string[] values = pTextureInfo.text.Split('\n');
			
			int nTextureCount = 0;
			int.TryParse(values[3],out nTextureCount);
			
			nTextureCount+=4;
			
			TextureCoord pTextureCoord = null;
			char[] pChar = { ',' };
			string tempString = string.Empty;
			string[] stringValues = null;
			
			for(int i=4;i<nTextureCount;i++)
			{
				tempString = values[i];
				pTextureCoord = new TextureCoord();
				stringValues = tempString.Split(pChar);
				pTextureCoord.fX = GetFloat(stringValues[0],0);
				// Flips a top-left rectangle to Unity's bottom-left texture origin: texture height
				// 512, y 10 and height 40 give 512 - 50 = 462.
				pTextureCoord.fY = m_fTextureHeight-(GetFloat(stringValues[1],0)+GetFloat(stringValues[3],0));
				pTextureCoord.fWidth = GetFloat(stringValues[2],0);
				pTextureCoord.fHeight = GetFloat(stringValues[3],0);
				// The name column is optional; rows without it leave szName unassigned.
				if(stringValues.Length>=5)
				{
					pTextureCoord.szName = stringValues[4];
				}
				m_pTextureCoord.Add(pTextureCoord);
			}
		}
		
		/// <summary>
		/// Reads the parts and computes each part's rest pose by composing it with its parent's. It
		/// then creates one GameObject per part and sorts them by depth.
		/// </summary>
		private void initModelCoord(TextAsset pUnitModel,Texture2D pTexture)
		{
			string[] values = pUnitModel.text.Split('\n');

			int nModelCount = 0;
			int.TryParse(values[2],out nModelCount);
			
			int nStartIndex = 3;
			nModelCount+=nStartIndex;
			
			ModelCoord pModelCoord;
			char[] pValues = { ',' };
			string[] stringValues = null;
			
			// The line right after the last part holds the three divisors: scale, rotation and
			// alpha.
			stringValues = values[nModelCount].Split(pValues);
			m_fScaleRate = GetFloat(stringValues[0],0);
			m_fRotation = GetFloat(stringValues[1],0);
			m_fAlpha = GetFloat(stringValues[2],0);

			// Only the footer rotation value 3600 is special: raw rotations are then divided by
			// 10, and any other value leaves them undivided.
			if(m_fRotation == 3600)
			{
				m_fRotation = 10;
			}
			else
			{
				m_fRotation = 1;
			}
			
			// Column order per part: parent id, no, atlas index, depth, x, y, pivot x, pivot y,
			// scale x, scale y, rotation, alpha, blend, name.
			for(int i=nStartIndex;i<nModelCount;i++)
			{
				string tempValues = values[i];
				pModelCoord = new ModelCoord();
				stringValues = tempValues.Split(pValues);
				int.TryParse(stringValues[0],out pModelCoord.nId);
				int.TryParse(stringValues[1],out pModelCoord.nNo);
				int.TryParse(stringValues[2],out pModelCoord.nCoordIndex);
				int.TryParse(stringValues[3],out pModelCoord.nDepth);
				pModelCoord.nOriginDepth = pModelCoord.nDepth;
				
				// getParentModel finds only parts already added, so a parent must appear earlier
				// in the file; an id of -1 or one not yet read makes the part a root.
				ModelCoord parentModel = getParentModel(pModelCoord.nId);
				if(parentModel!=null)
				{
					// Degrees to radians (pi / 180).
					float re = (parentModel.fRotation) * 0.0174532924f;
					float localX = GetFloat(stringValues[4],0);
					float localY = GetFloat(stringValues[5],0)*-1;
					// Despite the names, sin holds the cosine and cos holds the sine. Together the
					// two lines below rotate the local offset by the parent's angle: a parent at
					// 90 degrees and local (10, 0) place the part at parent + (0, 10).
					float sin = Mathf.Cos(re);
					float cos = Mathf.Sin(re);

					
					pModelCoord.fX = parentModel.fX + (localX*sin)-(localY*cos);
					pModelCoord.fY = parentModel.fY + (localX*cos)+(localY*sin);
					// Rotation accumulates down the chain as the parent rotation plus the part's
					// own negated value.
					pModelCoord.fRotation = parentModel.fRotation + (GetFloat(stringValues[10],0)/m_fRotation)*(-1);
				}
				else
				{
					pModelCoord.fX = GetFloat(stringValues[4],0);
					// Y is negated, so the file's Y axis points opposite to Unity's.
					pModelCoord.fY = GetFloat(stringValues[5],0)*-1;
					pModelCoord.fRotation = GetFloat(stringValues[10],0)/m_fRotation*(-1);
				}
				// Scale is not multiplied by the parent's scale; it is only divided by the footer
				// rate.
				pModelCoord.fScaleX = GetFloat(stringValues[8],0)/m_fScaleRate;
				pModelCoord.fScaleY = GetFloat(stringValues[9],0)/m_fScaleRate;
				pModelCoord.fPivotX = GetFloat(stringValues[6],0);
				pModelCoord.fPivotY = GetFloat(stringValues[7],0);
				pModelCoord.fAlpha = GetFloat(stringValues[11],0)/m_fAlpha;
				pModelCoord.eBlend = (E_BLEND)GetInt(stringValues[12],0);

				// Everything from the first '<' onward is dropped from the name.
				pModelCoord.szName = stringValues[13].Split('<')[0];
				// Throws if the atlas index lies outside the atlas table.
				pModelCoord.textureCoord = m_pTextureCoord[pModelCoord.nCoordIndex];
				
				m_pModelCoord.Add(pModelCoord);
				m_pSortModelCoord.Add(pModelCoord);
			}

			
			for(int i=0;i<m_pModelCoord.Count;i++)
			{
				// Each part gets a GameObject named after its index. Adding a RectTransform
				// replaces the plain Transform so the part can live in a UI hierarchy.
				SpriteRenderer pSpriteRenderer = new GameObject(i.ToString()).AddComponent<SpriteRenderer>();
				RectTransform pRectTransform = pSpriteRenderer.gameObject.AddComponent<RectTransform>();
				pRectTransform.SetParent(m_pParent,false);
				pRectTransform.gameObject.layer = LayerMask.NameToLayer("UI");

				Image pImage = null;
				// Parts with nNo -1 get no Image and draw nothing, but they still have a transform
				// and take part in the hierarchy.
				if(m_pModelCoord[i].nNo!=-1)
				{
					pImage = pRectTransform.gameObject.AddComponent<Image>();
					// The initial sprite is cut from the part's atlas rectangle, with its pivot
					// normalized and flipped the same way setChangeSpriteAnimation does.
					pImage.sprite = Sprite.Create(pTexture,new Rect(m_pModelCoord[i].textureCoord.fX
					                                                 ,m_pModelCoord[i].textureCoord.fY
					                                                 ,m_pModelCoord[i].textureCoord.fWidth
					                                                 ,m_pModelCoord[i].textureCoord.fHeight)
					                               ,new Vector2(m_pModelCoord[i].fPivotX/m_pModelCoord[i].textureCoord.fWidth
					             									,1-(m_pModelCoord[i].fPivotY/m_pModelCoord[i].textureCoord.fHeight)));
				}
				// The RectTransform size equals the atlas rectangle in pixels, so the Image is
				// drawn at texture size times localScale.
				pRectTransform.sizeDelta = new Vector2(m_pModelCoord[i].textureCoord.fWidth,m_pModelCoord[i].textureCoord.fHeight);
				pRectTransform.pivot = new Vector2(m_pModelCoord[i].fPivotX/m_pModelCoord[i].textureCoord.fWidth
				                                   ,1-(m_pModelCoord[i].fPivotY/m_pModelCoord[i].textureCoord.fHeight));

				m_pModelCoord[i].pSprite = pSpriteRenderer;
				m_pModelCoord[i].pRect = pRectTransform;
				m_pModelCoord[i].pImage = pImage;
				if(pImage!=null)
				{
					m_pModelCoord[i].pInitSprite = pImage.sprite;
					pImage.color = new Color(1,1,1,m_pModelCoord[i].fAlpha);
					pImage.enabled = true;
				}
				
				// Links the model hierarchy used by the rotation and alpha handlers, independent
				// of the transform parenting below. The list is complete at this point, so a later
				// part can become pParent even where getParentModel found no parent during
				// parsing.
				m_pModelCoord[i].pParent = getParentModelCoord(m_pModelCoord[i].nId);
				if(m_pModelCoord[i].pParent!=null)
				{
					m_pModelCoord[i].pParent.pChild.Add (m_pModelCoord[i]);
				}
				
				// Part 0 is attached to m_pParent, and every later part sits directly under part
				// 0's transform. Moving, scaling or hiding part 0 therefore affects all other
				// parts, while the model hierarchy affects only values computed in code.
				if(m_pSpriteList.Count>0)
				{
					pRectTransform.transform.SetParent(m_pSpriteList[0].transform);
				}
				else
				{
					pRectTransform.transform.SetParent(m_pParent);
				}

				// Any blend other than E_ALPHA (0) switches the material's shader to an additive one.
				// This uses pImage, which is only created when nNo is not -1.
				if(m_pModelCoord[i].eBlend!=E_BLEND.E_ALPHA)
				{
					pImage.material.shader = Shader.Find("2DxFX/Standard/Additive");
				}
				
				// Positions are assigned after reparenting, so they are read as local to the new
				// parent; z is 1 for every part.
				float fx = m_pModelCoord[i].fX;
				float fy = m_pModelCoord[i].fY;
				
				pRectTransform.transform.localPosition = new Vector3(fx,fy,1);
				pRectTransform.transform.localScale = new Vector3(m_pModelCoord[i].fScaleX,m_pModelCoord[i].fScaleY,1);
				
				Quaternion q = new Quaternion();
				q = Quaternion.Euler(0,0,m_pModelCoord[i].fRotation);

				pRectTransform.transform.localRotation = q;
				
				m_pSpriteList.Add(pSpriteRenderer);
			}
			// The initial sort puts the parts into depth order before the first frame.
			m_bSort = true;
			sortOrderLayer();
		}

		/// <summary>
		/// Restores every part to its rest pose through its SpriteRenderer: initial sprite,
		/// position, scale, rotation, color, and sortingOrder = m_nDepth * 1000 + depth (m_nDepth 2
		/// and depth 5 give 2005).
		/// </summary>
		private void resetAnimationPosition()
		{

			for(int i=0;i<m_pModelCoord.Count;i++)
			{
				SpriteRenderer pSpriteRenderer = m_pModelCoord[i].pSprite;

				if(m_pModelCoord[i].nNo!=-1)
				{
					m_pModelCoord[i].pSprite.sprite = m_pModelCoord[i].pInitSprite;
				}

				float fx = m_pModelCoord[i].fX;
				float fy = m_pModelCoord[i].fY;

				pSpriteRenderer.transform.localPosition = new Vector3(fx,fy,1);
				pSpriteRenderer.transform.localScale = new Vector3(m_pModelCoord[i].fScaleX,m_pModelCoord[i].fScaleY,1);
				pSpriteRenderer.sortingOrder = m_nDepth*1000+m_pModelCoord[i].nDepth;
				
				Quaternion q = new Quaternion();
				q = Quaternion.Euler(0,0,m_pModelCoord[i].fRotation);

				pSpriteRenderer.transform.localRotation = q;
				
				// Parts with a positive rest alpha are reactivated; a part with alpha 0 keeps
				// whatever active state it had.
				if(m_pModelCoord[i].fAlpha>0)
				{
					pSpriteRenderer.gameObject.SetActive(true);
				}
				pSpriteRenderer.color = new Color(1,1,1,m_pModelCoord[i].fAlpha);
			}
		}
		
		/// <summary>
		/// Loads m_AnimDataList[nIndex] into m_pAnimList and m_pSpriteContainer under the key
		/// (E_ANIMATION)nIndex, then recurses for the next index; recursion depth equals the number
		/// of key tables.
		/// </summary>
		private void loadAnimationTextAsset(TextAsset[] pAnimDataList,int nIndex)
		{
			// End of the recursion; an empty array loads nothing.
			if(nIndex>=pAnimDataList.Length)
				return;
			
			E_ANIM_TYPE eAnimType = E_ANIM_TYPE.E_CHANGE_SPRITE;
			TextAsset pFile = pAnimDataList[nIndex];
			string[] values = pFile.text.Split('\n');
			
			int nAnimCount = 0;
			
			int.TryParse(values[2],out nAnimCount);
			
			// Reassigning the containers replaces anything loaded earlier under this animation.
			m_pSpriteContainer[(E_ANIMATION)nIndex] = new Dictionary<int, Dictionary<int,UnitSpriteCreateData>>();
			m_pAnimList[(E_ANIMATION)nIndex] = new List<AnimationData>();
			
			List<AnimationData> animList = m_pAnimList[(E_ANIMATION)nIndex];
			
			char[] pChar = { ',' };
			int nValueCount = 3;
			string[] animValues = null;
			string[] animCoord = null;
			
			int tempModelNo;
			
			for(int i=0;i<nAnimCount;i++)
			{
				animList.Add(new AnimationData());
				
				animValues = values[nValueCount].Split(pChar);
				
				// Header columns: part index, property type, repeat flag, then two integers stored
				// on the track.
				tempModelNo = GetInt(animValues[0],0);
				eAnimType = (E_ANIM_TYPE)GetInt(animValues[1],0);
				
				animList[i].nIndex = tempModelNo;
				animList[i].eAniType = eAnimType;
			
				// The part index selects the part directly; it must be below the part count or
				// indexing throws.
				animList[i].pSprite = m_pSpriteList[animList[i].nIndex];
				animList[i].pImage = m_pModelCoord[animList[i].nIndex].pImage;
				animList[i].pRectTransform = m_pModelCoord[animList[i].nIndex].pRect;
				if(!m_pSpriteContainer[(E_ANIMATION)nIndex].ContainsKey(tempModelNo))
				{
					m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo] = new Dictionary<int,UnitSpriteCreateData>();
				}
				// Only -1 in the repeat column marks the track as repeating.
				if(GetInt(animValues[2],0)==-1)
				{
					animList[i].bRepeat = true;
				}
				else
				{
					animList[i].bRepeat = false;
				}
				animList[i].nValue01 = GetInt(animValues[3],0);
				animList[i].nValue02 = GetInt(animValues[4],0);
				
				int tempCount = GetInt(values[nValueCount+1],0);
				animList[i].animCoordList = new AnimCoord[tempCount];
				animList[i].nLastFrame = 0;
				// Running atlas index for pivot keys. It starts at the part's own rectangle and
				// follows each sprite or pivot entry processed in this track.
				int nTextureIndex = m_pModelCoord[animList[i].nIndex].nCoordIndex;
				for(int j=0;j<tempCount;j++)
				{
					if(j==0)
					{
						nTextureIndex = m_pModelCoord[animList[i].nIndex].nCoordIndex;
					}
					
					// Key columns: frame, value, motion type, and an index stored on the key.
					animCoord = values[nValueCount+2+j].Split(pChar);
					animList[i].animCoordList[j] = new AnimCoord();
					
					int frame = GetInt(animCoord[0],0);
					float value = GetFloat(animCoord[1],0);
					
					animList[i].animCoordList[j].nFrame = frame;
					animList[i].animCoordList[j].fValue = value;
					
					// Sprite and pivot keys share one entry per part and frame, so a sprite key
					// and pivot keys on the same frame combine into a single prebuilt sprite.
					if(eAnimType==E_ANIM_TYPE.E_CHANGE_SPRITE || eAnimType==E_ANIM_TYPE.E_PIVOT_X
					   || eAnimType == E_ANIM_TYPE.E_PIVOT_Y)
					{
						if(!m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo].ContainsKey(frame))
						{
							m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame] = new UnitSpriteCreateData();
						}

						m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nModelNo = tempModelNo;
						m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nFrame = frame;
						
						if(eAnimType==E_ANIM_TYPE.E_CHANGE_SPRITE)
						{
							// A sprite key's value is an atlas index; its entry takes the part's
							// rest pivot.
							nTextureIndex = (int)value;
							m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nTextureIndex = nTextureIndex;
							m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotX = m_pModelCoord[animList[i].nIndex].fPivotX;
							m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotY = m_pModelCoord[animList[i].nIndex].fPivotY;
						}
						else
						{
							// -1 marks an entry whose atlas index is not set yet; a pivot-only
							// entry then takes the running index.
							if(m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nTextureIndex==-1)
							{
								m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nTextureIndex = nTextureIndex;
							}

							if(eAnimType==E_ANIM_TYPE.E_PIVOT_X)
							{
								// Pivot keys offset the rest pivot: rest pivot x 20 and key 5 give
								// 25. The flag tells createSprite that a key set this pivot.
								m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotX = m_pModelCoord[animList[i].nIndex].fPivotX+value;
								m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].bChangePivotX = true;
								// -1000 marks an unset pivot; the other axis falls back to the
								// rest pivot.
								if(m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotY==-1000)
								{
									m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotY = m_pModelCoord[animList[i].nIndex].fPivotY;
								}
							}
							else if(eAnimType==E_ANIM_TYPE.E_PIVOT_Y)
							{
								m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotY = m_pModelCoord[animList[i].nIndex].fPivotY+value;
								m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].bChangePivotY = true;
								if(m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotX==-1000)
								{
									m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotX = m_pModelCoord[animList[i].nIndex].fPivotX;
								}
							}


							if(m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nModelNo==10)
							{
								Debug.Log("pivot x : "+m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotX);
								Debug.Log("pivot y : "+m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].fPivotY);
							}

							// Later pivot keys in this track inherit this entry's atlas index.
							nTextureIndex = m_pSpriteContainer[(E_ANIMATION)nIndex][tempModelNo][frame].nTextureIndex;
						}
					}
					
					animList[i].animCoordList[j].nType = (E_ANIM_MOTION_TYPE)GetInt(animCoord[2],0);
					animList[i].animCoordList[j].nIndex = GetInt(animCoord[3],0);
					
					// Each key carries its own handler, so keys of one track can mix constant,
					// linear and curve motion.
					animList[i].animCoordList[j].onAnimationUpdate = getAnimationFunction(eAnimType,animList[i].animCoordList[j].nType);
					
					// After the loop, nLastFrame holds the frame of the last key in file order.
					animList[i].nLastFrame = animList[i].animCoordList[j].nFrame;
				}
				
				animList[i].getStartIndex();

				nValueCount+=tempCount+2;
			}
			nIndex++;
			loadAnimationTextAsset(pAnimDataList,nIndex);
		}
		/// <summary>
		/// Gives every sprite-container entry a sprite, reusing the previous entry's sprite when
		/// the atlas index and both pivots match.
		/// </summary>
		private void createSprite()
		{
			Dictionary<E_ANIMATION,Dictionary<int,Dictionary<int,UnitSpriteCreateData>>>.Enumerator aniEnumerator = m_pSpriteContainer.GetEnumerator();
			
			// Declared outside all loops, so the comparison entry carries over from one part and
			// animation to the next; only the very first entry skips the comparison block.
			UnitSpriteCreateData tempCreateData = null;
			while(aniEnumerator.MoveNext())
			{
				Dictionary<int,Dictionary<int,UnitSpriteCreateData>>.Enumerator enumerator = aniEnumerator.Current.Value.GetEnumerator();
				
				while(enumerator.MoveNext())
				{
					Dictionary<int,UnitSpriteCreateData>.Enumerator enumerator2 = enumerator.Current.Value.GetEnumerator();
					
					// Per-part pivot carried forward. Once an entry's pivot differs from the rest
					// pivot, later entries that sit at the rest pivot without their own pivot key
					// take it over. With rest X 20, an earlier entry at 25 from a pivot key and a
					// later sprite-key entry at 20 with no flag, the later entry becomes 25.
					float fConstPivotX = -1000;
					float fConstPivotY = -1000;
					
					while(enumerator2.MoveNext())
					{
						UnitSpriteCreateData data = enumerator2.Current.Value;
						
						if(tempCreateData!=null)
						{
							if(data.fPivotX!=m_pModelCoord[data.nModelNo].fPivotX)
							{
								fConstPivotX = data.fPivotX;
							}
							else if(!data.bChangePivotX && data.fPivotX==m_pModelCoord[data.nModelNo].fPivotX && fConstPivotX!=-1000)
							{
								data.fPivotX = fConstPivotX;
							}
							
							if(data.fPivotY!=m_pModelCoord[data.nModelNo].fPivotY)
							{
								fConstPivotY = data.fPivotY;
							}
							else if(!data.bChangePivotY && data.fPivotY==m_pModelCoord[data.nModelNo].fPivotY && fConstPivotY!=-1000)
							{
								data.fPivotY = fConstPivotY;
							}
							// Sharing requires an identical atlas index and pivot, which yields an
							// identical sprite.
							if(tempCreateData.nTextureIndex==data.nTextureIndex)
							{
								if(tempCreateData.fPivotX==data.fPivotX)
								{
									if(tempCreateData.fPivotY==data.fPivotY)
									{
										data.pSprite = tempCreateData.pSprite;
									}
								}
							}
						}
						if(data.pSprite==null)
						{
							// Pivot is normalized and flipped as for the part's initial sprite.
							data.pSprite = Sprite.Create(m_pTexture,new Rect(m_pTextureCoord[data.nTextureIndex].fX
						                                                        ,m_pTextureCoord[data.nTextureIndex].fY
						                                                        ,m_pTextureCoord[data.nTextureIndex].fWidth
						                                                        ,m_pTextureCoord[data.nTextureIndex].fHeight)
						                               ,new Vector2(data.fPivotX/m_pTextureCoord[data.nTextureIndex].fWidth
						             									,1-(data.fPivotY/m_pTextureCoord[data.nTextureIndex].fHeight)));
						}

						tempCreateData = data;
					}
				}
			}
		}
		
		/// <summary>
		/// Parent lookup by part index; an out-of-range id such as -1 means no parent.
		/// </summary>
		private ModelCoord getParentModelCoord(int nId)
		{
			if(nId>=0 && nId<m_pModelCoord.Count)
			{
				return m_pModelCoord[nId];
			}
			return null; 
		}
		
		/// <summary>
		/// Chooses the handler for one key from its property and motion type. Pivot keys reuse the
		/// sprite-change handler because their effect is baked into the prebuilt sprites. Unknown
		/// motion types fall back to the linear handler, and an unlisted property returns null.
		/// </summary>
		private onAnimationUpdate getAnimationFunction(E_ANIM_TYPE eAnimType,E_ANIM_MOTION_TYPE eAnimMotionType)
		{
			switch(eAnimType)
			{
				case E_ANIM_TYPE.E_CHANGE_SPRITE :
					return new onAnimationUpdate(setChangeSpriteAnimation);
				case E_ANIM_TYPE.E_CHANGE_DEPTH :
					return new onAnimationUpdate(setChangeDepthAnimation);
				case E_ANIM_TYPE.E_POSITION_X :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setPositionXAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstPositionXAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurvePositionXAnimation);
					}
					else
					{
						return new onAnimationUpdate(setPositionXAnimation);
					}
				case E_ANIM_TYPE.E_POSITION_Y :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setPositionYAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstPositionYAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurvePositionYAnimation);
					}
					else
					{
						return new onAnimationUpdate(setPositionYAnimation);
					}
				case E_ANIM_TYPE.E_PIVOT_X :
					return new onAnimationUpdate(setChangeSpriteAnimation);
				case E_ANIM_TYPE.E_PIVOT_Y :
					return new onAnimationUpdate(setChangeSpriteAnimation);
				case E_ANIM_TYPE.E_SCALE :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setScaleAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstScaleAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurveScaleAnimation);
					}
					else
					{
						return new onAnimationUpdate(setScaleAnimation);
					}
				case E_ANIM_TYPE.E_SCALE_X :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setScaleXAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstScaleXAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurveScaleXAnimation);
					}
					else
					{
						return new onAnimationUpdate(setScaleXAnimation);
					}
				case E_ANIM_TYPE.E_SCALE_Y :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setScaleYAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstScaleYAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurveScaleYAnimation);
					}
					else
					{
						return new onAnimationUpdate(setScaleYAnimation);
					}
				case E_ANIM_TYPE.E_ROTATION :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setRotationAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstRotationAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurveRotationAnimation); 
					}
					else
					{
						return new onAnimationUpdate(setRotationAnimation);
					}
				case E_ANIM_TYPE.E_ALPHA :
					if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_LINEAR)
					{
						return new onAnimationUpdate(setAlphaAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CONST)
					{
						return new onAnimationUpdate(setConstAlphaAnimation);
					}
					else if(eAnimMotionType==E_ANIM_MOTION_TYPE.E_CURVE)
					{
						return new onAnimationUpdate(setCurveAlphaAnimation);
					}
					else
					{
						return new onAnimationUpdate(setAlphaAnimation);
					}
			}
			
			return null;
		}
		
		/// <summary>
		/// Same lookup as getParentModelCoord, used while parts are still being added.
		/// </summary>
		private ModelCoord getParentModel(int nId)
		{
			if(nId>=0 && nId<m_pModelCoord.Count)
			{
				return m_pModelCoord[nId];
			}
			return null;
		}
		
		/// <summary>
		/// Transform of part nId, or m_pParent when nId is out of range.
		/// </summary>
		private Transform getParent(int nId)
		{
			if(nId>=0 && nId<m_pSpriteList.Count)
			{
				return m_pSpriteList[nId].transform;
			}
			
			return m_pParent;
		}
		
		/// <summary>
		/// On a parse failure float.TryParse writes 0 to the out value, so failures return 0; each
		/// call here passes 0 as the default anyway.
		/// </summary>
		private float GetFloat(string stringValue,float defaultValue)
		{
			float returnValue = defaultValue;
			float.TryParse(stringValue,out returnValue);
			return returnValue;
		}
		
		/// <summary>
		/// Integer counterpart of GetFloat, with the same 0 on failure.
		/// </summary>
		private int GetInt(string stringValue,int defaultValue)
		{
			int returnValue = defaultValue;
			int.TryParse(stringValue,out returnValue);
			return returnValue;
		}
		//위치에 대한 애니메이션 함수
		private void setPositionXAnimation(AnimationData pAnimationData)
		{
			// Linear X: the value is interpolated between the current and next key with getValue
			// and added to the rest X.
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fx = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fx = m_pModelCoord[pAnimationData.nIndex].fX + getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame);
			}
			else
			{
				fx = m_pModelCoord[pAnimationData.nIndex].fX + coord.fValue;
			}
			
			Vector3 pos = pAnimationData.pSprite.transform.localPosition;
			pos.x = fx;
			pAnimationData.pSprite.transform.localPosition = pos;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Linear Y: the interpolated value is negated and added to the rest Y.
		/// </summary>
		private void setPositionYAnimation(AnimationData pAnimationData)
		{
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fy = 0;
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fy = m_pModelCoord[pAnimationData.nIndex].fY + getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)*(-1);
			}
			else
			{
				fy = m_pModelCoord[pAnimationData.nIndex].fY + coord.fValue*(-1);
			}
			
			Vector3 pos = pAnimationData.pSprite.transform.localPosition;
			pos.y = fy;
			pAnimationData.pSprite.transform.localPosition = pos;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		//스케일에 대한 애니메이션 함수
		private void setScaleAnimation(AnimationData pAnimationData)
		{
			// Needs a following key: on the last key it returns without changing scale or
			// advancing.
			if(pAnimationData.nCurrentAniIndex+1>=pAnimationData.animCoordList.Length)
				return;
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			int frame = pAnimationData.nCurrentFrame;
			if(frame>coord2.nFrame)
				frame = coord2.nFrame;
			
			float fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			float fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			
			Vector3 pos = pAnimationData.pSprite.transform.localScale;
			pos.x = fx;
			pos.y = fy;
			pAnimationData.pSprite.transform.localScale = pos;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		private void setScaleXAnimation(AnimationData pAnimationData)
		{
			// Linear X scale between keys; the last key is applied once, with a zero value giving
			// width 0.
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fx = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			}
			else
			{
				if(coord.fValue==0)
				{
					fx = 0;
				}
				else
				{
					fx = m_pModelCoord[pAnimationData.nIndex].fScaleX * (coord.fValue)/m_fScaleRate;
				}
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.x = fx;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		private void setScaleYAnimation(AnimationData pAnimationData)
		{
			// Y counterpart of setScaleXAnimation.
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fy = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fScaleRate;
			}
			else
			{
				if(coord.fValue==0)
				{
					fy = 0;
				}
				else
				{
					fy = m_pModelCoord[pAnimationData.nIndex].fScaleY * (coord.fValue)/m_fScaleRate;
				}
			}
			
			Vector3 tempScale = pAnimationData.pSprite.transform.localScale;
			tempScale.y = fy;
			pAnimationData.pSprite.transform.localScale = tempScale;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		
		//회전에 대한 애니메이션 함수
		private void setRotationAnimation(AnimationData pAnimationData)
		{
			// Linear rotation: the value is negated and divided by m_fRotation, then its sign is
			// flipped for each negatively scaled model parent, as in the constant handler.
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fRotation = 0;
			
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;
				fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fRotation)*(-1);
			}
			else
			{
				if(coord.fValue==0)
				{
					fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation;
				}
				else
				{
					fRotation = m_pModelCoord[pAnimationData.nIndex].fRotation + (coord.fValue/m_fRotation)*(-1);
				}
			}

			float tempFlip = 1;
			int nCount = 0;
			ModelCoord pModelCoord = m_pModelCoord[pAnimationData.nIndex].pParent;
			while(true)
			{
				if(pModelCoord==null)
					break;
				
				if(pModelCoord.pSprite.transform.localScale.x<0)
				{
					tempFlip = tempFlip * -1;
				}
				if(nCount++>=20)
					break;
				pModelCoord = pModelCoord.pParent;
			}
			
			fRotation = fRotation * tempFlip;
			
			Quaternion q = new Quaternion();
			q = Quaternion.Euler(0,0,fRotation);
			
			pAnimationData.pSprite.transform.localRotation = q;
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		//알파에 대한 애니메이션 함수
		private void setAlphaAnimation(AnimationData pAnimationData)
		{
			// Linear alpha; as in the curve handler, a zero current key hides the part for its
			// whole segment.
			AnimCoord coord = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex];
			if(pAnimationData.nCurrentFrame<coord.nFrame)
				return;
			AnimCoord coord2 = null;
			if(pAnimationData.nCurrentAniIndex<pAnimationData.animCoordList.Length-1)
			{
				coord2 = pAnimationData.animCoordList[pAnimationData.nCurrentAniIndex+1];
			}
			
			float fAlpha = 0;
			if(coord2!=null)
			{
				int frame = pAnimationData.nCurrentFrame;
				if(frame>coord2.nFrame)
					frame = coord2.nFrame;

				fAlpha = getValue(coord.nFrame,coord2.nFrame,coord.fValue,coord2.fValue,frame)/m_fAlpha;
			}
			else
			{
				if(coord.fValue==0)
				{
					fAlpha = 0;
				}
				else
				{
					fAlpha = coord.fValue/m_fAlpha;
				}
			}

			if(coord.fValue==0)
			{
				pAnimationData.pSprite.gameObject.SetActive(false);
			}
			else
			{
				pAnimationData.pSprite.gameObject.SetActive(true);
				pAnimationData.pImage.color = new Color(1,1,1,fAlpha);
				for(int i=0;i<m_pModelCoord[pAnimationData.nIndex].pChild.Count;i++)
				{
					m_pModelCoord[pAnimationData.nIndex].pChild[i].pImage.color = new Color(1,1,1,fAlpha);
				}
			}
			
			if(coord2!=null)
			{
				if(pAnimationData.nCurrentFrame+1>=coord2.nFrame)
				{
					pAnimationData.nCurrentAniIndex++;
				}
			}
			else
			{
				if(coord2==null)
					pAnimationData.nCurrentAniIndex++;
			}
		}
		/// <summary>
		/// Straight-line interpolation with slope (d - c) / (b - a), starting from c at a. Frames 0
		/// to 10, values 0 to 50 and x = 4 give 5 * 4 + 0 = 20. If a equals b, the float division
		/// gives infinity or NaN rather than throwing.
		/// </summary>
		public float getValue(float a, float b, float c, float d, float x)
		{
			// a는 시작프레임 , b는 끝프레임, c는 a에서의 값, d는 b에서의 값, x는 현재프레임
			float startPosition = (d-c)/(b-a);
			float y = ((startPosition*(x-a))+c);
			
			return y;
		}
	}
}
