/*
 * Shows a short-lived floating label for a score, bullet or coin pickup and removes itself two
 * seconds after Start. SetPoint also adds the points to the score through GameController.
 */
using UnityEngine;
using UnityEngine.UI;
public class PointEffect : MonoBehaviour
{
    [SerializeField] private Text m_txtPoint;

    void Start()
    {
        Destroy(gameObject, 2);
    }

    public void SetPoint(int point)
    {
        GameController.Instance.AddScore(point);

        // The thresholds are tested in order, so a value at or below LUCKY_SCORE gets the lucky
        // label even if it also fits GREAT_SCORE; anything above GREAT_SCORE gets the swish label.
        if (point <= GameDefine.LUCKY_SCORE)
        {
            m_txtPoint.text = "+" + point + " " + GameDefine.LUCKY_SCORE_TXT;
            m_txtPoint.color = new Color(212.0f/255.0f,96.0f/255.0f,54.0f/255.0f);
        } else if (point <= GameDefine.GREAT_SCORE)
        {
            m_txtPoint.text = "+" + point + " " + GameDefine.GREAT_SCORE_TXT;
            m_txtPoint.color = new Color(227f/255.0f,227f/255.0f,227f/255.0f);
        } else
        {
            m_txtPoint.text = "+" + point + " " + GameDefine.SWISH_SCORE_TXT;
            m_txtPoint.color = new Color(69f/255f,200f/255f,145f/255f);
        }
    }

    public void SetBulletItem(BULLET_TYPE type)
    {
        // Any type other than GREEN_BULLET shows the pink bullet label.
        if (type == BULLET_TYPE.GREEN_BULLET)
        {
            m_txtPoint.text = "+" + GameDefine.GREEN_BULLET;
            m_txtPoint.color = Color.green;
        }
        else
        {
            m_txtPoint.text = "+" + GameDefine.PINK_BULLET;
            m_txtPoint.color = Color.magenta;
        }
    }

    public void SetCoinItem()
    {
        m_txtPoint.text = "+" + GameDefine.COIN_ITEM;
        m_txtPoint.color = Color.yellow;
    }
}
