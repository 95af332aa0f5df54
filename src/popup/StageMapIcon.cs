/*
 * Holds one castle icon on the stage map; setCastleData picks its sprite by casting the index to
 * E_CASTLE.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
	public class StageMapIcon : MonoBehaviour
	{
		public Image m_CastleIcon;

		public void setCastleData(int nIndex)
		{
			m_CastleIcon.sprite = SpriteManager.instance.getCastleIconSprite((E_CASTLE)nIndex);
		}
	}
}
