// Stands in for the EasyTween UI animation asset (EasyTween, UITween.AnimationParts). Nothing is
// animated: OpenCloseObjectAnimation opens a closed object (sets it active) or closes an open one
// (sets it inactive) at once, and flips ObjectState.
using UnityEngine;

namespace UITween
{
    [System.Serializable]
    public class AnimationParts
    {
        public enum State { OPEN, CLOSE }

        public State ObjectState = State.OPEN;
    }
}

public class EasyTween : MonoBehaviour
{
    public UITween.AnimationParts animationParts = new UITween.AnimationParts();

    public void OpenCloseObjectAnimation()
    {
        bool bOpen = animationParts.ObjectState == UITween.AnimationParts.State.CLOSE;
        gameObject.SetActive(bOpen);
        animationParts.ObjectState = bOpen ? UITween.AnimationParts.State.OPEN : UITween.AnimationParts.State.CLOSE;
    }
}
