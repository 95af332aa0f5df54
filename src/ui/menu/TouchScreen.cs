/*
 * Menu MonoBehaviour whose only member, Awake, has an empty body.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui.menu
{
    public class TouchScreen : MonoBehaviour
    {
        void Awake()
        {
        }


        
    }
}
