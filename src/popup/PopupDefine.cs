/*
 * Declares PopupDefine, an empty class with no members.
 */
using UnityEngine;

namespace com.alrivex.battlecat.popup
{
	public class PopupDefine
	{
	}
}
