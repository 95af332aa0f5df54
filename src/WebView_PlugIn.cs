using UnityEngine;
using com.alrivex.battlecat.data;

/// <summary>
/// Opens the notice or the help page. The addresses are placeholders, as the game's other
/// server addresses are.
/// </summary>
public class WebView_PlugIn : MonoBehaviour
{
    public string m_NoticeURL = "https://notice.example/";
    public string m_HelpURL = "https://help.example/";

    public void StartWebView(WEB_VIEW_TYPE eType)
    {
        if (eType == WEB_VIEW_TYPE.NOTICE_TYPE)
        {
            Application.OpenURL(m_NoticeURL);
        }
        else
        {
            Application.OpenURL(m_HelpURL);
        }
    }
}
