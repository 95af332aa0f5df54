/*
 * Holds one name/value row of the hero info list and writes the given strings straight into its
 * two labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui
{
	public class UIHeroInfoValueSlot : MonoBehaviour
	{
        public Text m_TfName;
        public Text m_TfValue;

        public void setName( string szName )
        {
            m_TfName.text = szName;
        }

        public void setValue( string szValue )
        {
            m_TfValue.text = szValue;
        }
       
	}
}//end namespace : com.alrivex.battlecat.ui
