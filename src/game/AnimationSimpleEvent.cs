/*
 * Forwards a finish event to whatever handler is set in onNextStepEvent; onFinishEvent does
 * nothing when no handler is attached.
 */
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public delegate void onNextStepEvent();
    public class AnimationSingleEvent : MonoBehaviour
    {
        public onNextStepEvent onNextStepEvent;
        public AnimationSingleEvent()
        { 
        }
        public void onFinishEvent()
        {
            if (this.onNextStepEvent != null)
                this.onNextStepEvent();
        }
    }
}
