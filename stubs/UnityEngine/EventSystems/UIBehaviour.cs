// Stand-in for the Unity engine (headless): UnityEngine.EventSystems.UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
