/*
 * Shows a sequence of tutorial arrows one at a time. startTutorial resets the step to 0 and shows
 * its arrow. nextTutorialFlow hides the current arrow, advances, and shows the next one until the
 * step count reaches MaxFlow. Steps beyond the TutorialArrow array are skipped without error.
 */
namespace com.alrivex.battlecat.tutorial
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class FlowTutorial : MonoBehaviour
    {
        public int MaxFlow;
        public GameObject[] TutorialArrow;
        private int m_nFlowIndex;


        private void activeTutorialArrow()
        {
            if (this.TutorialArrow.Length > this.m_nFlowIndex)
            {
                this.TutorialArrow[this.m_nFlowIndex].gameObject.SetActive(true);
            }
        }

        private void deactiveTutorialArrow()
        {
            if (this.TutorialArrow.Length > this.m_nFlowIndex)
            {
                this.TutorialArrow[this.m_nFlowIndex].gameObject.SetActive(false);
            }
        }

        public void nextTutorialFlow()
        {
            this.deactiveTutorialArrow();
            this.m_nFlowIndex++;
            // At MaxFlow nothing is shown; further calls keep counting and only show arrows that
            // exist at those indices.
            if (this.m_nFlowIndex != this.MaxFlow)
            {
                this.activeTutorialArrow();
            }
        }

        public void startTutorial()
        {
            this.m_nFlowIndex = 0;
            this.activeTutorialArrow();
        }
    }
}
