/*
 * Base for game units: the virtual hooks other than isLeader have empty bodies for subclasses to
 * override, and the unit type and leader flag are protected fields read through UnitType and
 * isLeader.
 */
using UnityEngine;
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class BaseUnit : MonoBehaviour
	{
		protected E_UNIT_TYPE m_eUnitType;

		public E_UNIT_TYPE UnitType
		{
			get { return m_eUnitType; }
		}

		protected bool m_bLeader;

		public virtual void init()
		{

		}

		public virtual void action(float fElapsed)
		{

		}

		public virtual void attack()  // State Attack
		{

		}

		public virtual void move()
		{

		}

		public virtual void idle()
		{

		}

		public virtual void remove()
		{

		}

		public virtual void setFloor(MapData pMapData, bool bStart = false)
		{

		}

		public virtual bool isLeader()
		{
			return m_bLeader;
		}
	}
}
