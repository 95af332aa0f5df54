/*
 * Component whose public CompleteEvent method has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class GameResurrectionEffect : MonoBehaviour {
		public void CompleteEvent () {

		}
	}
}
