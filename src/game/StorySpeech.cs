/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui;

namespace com.alrivex.battlecat.game {
	public class StorySpeech : MonoBehaviour {
	}
}
