/*
 * Fades a list of sprites toward a randomly chosen palette colour: ChangeColorCall picks a new
 * target and resets the timer, and Update eases every sprite toward it until m_fadeTime seconds
 * have passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeColor : MonoBehaviour
{
    [SerializeField]
    private List<SpriteRenderer> m_spChangeList;
    [SerializeField]
    private List<Color> m_colors;
    [SerializeField]
    private float m_fadeTime;
    private bool m_isChangingColor;
    private Color m_colorTarget;
    private float m_fadeStart;

    // Start is called before the first frame update
    void Start()
    {
        m_isChangingColor = false;    
    }

    // Update is called once per frame
    void Update()
    {
        if(m_isChangingColor)
            ColourChanging();
    }

    void ColourChanging()
    {
        if(m_fadeStart < m_fadeTime)
        {
            m_fadeStart +=Time.deltaTime;
            foreach (SpriteRenderer sprite in m_spChangeList)
            {
                // Lerping from the current colour with a rising t compounds each frame, so sprites
                // close in quickly and land on the target once t reaches 1.
                sprite.color = Color.Lerp(sprite.color, m_colorTarget, m_fadeStart / m_fadeTime);
            }

        }
        else
        {
            m_isChangingColor = false;
        }
    }

    public void ChangeColorCall()
    {
        Color color = m_colors[Random.Range(0, m_colors.Count)];
        // Rerolls until the colour differs from the current target, stopping at once if every
        // palette entry equals it.
        while (m_colorTarget == color && m_colors.Exists(c => c != color))
        {
            color = m_colors[Random.Range(0, m_colors.Count)];
        }
        m_colorTarget = color;
        m_fadeStart = 0;
        m_isChangingColor = true;

    }
}
