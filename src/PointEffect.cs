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

        if (point <= 2)
        {
            m_txtPoint.text = "+" + point +" GREAT";
            m_txtPoint.color = new Color(212.0f/255.0f,96.0f/255.0f,54.0f/255.0f);
        } else if (point <= 5)
        {
            m_txtPoint.text = "+" + point + " SWISH";
            m_txtPoint.color = new Color(227f/255.0f,227f/255.0f,227f/255.0f);
        } else
        {
            m_txtPoint.text = "+" + point + " PERFECT";
            m_txtPoint.color = new Color(69f/255f,200f/255f,145f/255f);
        }
    }

    public void SetBulletItem(BULLET_TYPE type)
    {
        if (type == BULLET_TYPE.GREEN_BULLET)
        {
            m_txtPoint.text = "+"+2;
            m_txtPoint.color = Color.green;
        }
        else
        {
            m_txtPoint.text = "+"+5;
            m_txtPoint.color = Color.magenta;
        }
    }

    public void SetCoinItem()
    {
        m_txtPoint.text = "+" + 5;
        m_txtPoint.color = Color.yellow;
    }
}
