/*
 * Reusable popup: SetContent fills the texts, shows or hides the button and stores its callback,
 * OpenPopUp activates the panel and plays its opening animation, and BttClick plays a UI sound
 * before running the stored callback when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPopUp : MonoBehaviour
{
    [SerializeField]
    private Text m_txtTitle;
    [SerializeField]
    private Text m_txtContent;
    [SerializeField]
    private GameObject m_goBtt;
    private System.Action OnButtonClick;

    public void SetContent(string title, string content, bool isShowBtt = false, System.Action bttClick = null)
    {
        m_txtTitle.text = title;
        m_txtContent.text = content;
        m_goBtt.SetActive(isShowBtt);
        OnButtonClick = bttClick;
    }

    public void OpenPopUp()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("PanelOpenAnim");
    }

    public void ClosePopUp()
    {
        GetComponent<Animator>().Play("PanelCloseAnim");
    }

    public void BttClick()
    {
        UIManager.Instance.AddAudioSrcToPlay();
        if(OnButtonClick != null)
        {
            OnButtonClick();
        }
    }
}
