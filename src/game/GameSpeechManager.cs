/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;


using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class GameSpeechManager : MonoBehaviour {
	}
}
