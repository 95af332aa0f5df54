/*
 * Enums naming animation clips, keyframe property tracks, motion kinds and blend modes, plus
 * callback types for resource loading, frame events and unit selection.
 */
namespace com.alrivex.battlecat.game.unit 
{
	public enum E_ANIMATION {
		E_ANIM_0,
		E_ANIM_1,
		E_ANIM_2,
		E_ANIM_3,
		/// <summary>
		/// E_MAX comes after the last clip, so its value is the clip count, four.
		/// </summary>
		E_MAX,
	}

	public enum E_ANIM_TYPE {
		/// <summary>
		/// E_ID is pinned to zero and the later members count up from it, so E_ALPHA is 12.
		/// </summary>
		E_ID = 0,
		E_TYPE01,
		E_CHANGE_SPRITE,
		E_CHANGE_DEPTH,
		E_POSITION_X,
		E_POSITION_Y,
		E_PIVOT_X,
		E_PIVOT_Y,
		E_SCALE,
		E_SCALE_X,
		E_SCALE_Y,
		E_ROTATION,
		E_ALPHA,
	}

	public enum E_ANIM_MOTION_TYPE {
		E_LINEAR = 0,
		E_CONST,
		E_ETC,
		E_CURVE,
	}

	public enum E_BLEND {
		E_ALPHA,
		E_ADD,
		E_MULTI,
		E_JJJ,
	}


	public delegate void onUnitResourceLoadComplete();

	public delegate void onEndOfFrame(E_ANIMATION eAnimation);
	public delegate void onAttackOfFrame();
	public delegate void onEndUnitAnimation();

	public delegate void onAnimationUpdate(AnimationData pAnimationData); // Animation Step 체크

	public delegate void onSelectUnit(int nIndex);
}
