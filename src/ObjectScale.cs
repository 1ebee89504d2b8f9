/*
 * Pulses the object's scale forever between its starting scale and m_minScale, lerping one way at
 * m_speedScale per second, then swapping the ends.
 */
using UnityEngine;

public class ObjectScale : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_minScale;
    private Vector2 m_scaleValue;
    [SerializeField]
    private float m_speedScale;
    private Vector2 m_startScale;
    private Vector2 m_targetScale;
    private float m_timeScale;
    private Vector2 m_maxScale;

    // Start is called before the first frame update
    void Start()
    {
        m_maxScale = transform.localScale;
        m_scaleValue = transform.localScale;
        m_startScale = m_scaleValue;
        m_targetScale = m_minScale;
        m_timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Compares magnitudes, so a leg ends when the scale's length matches the target's, which
        // Lerp approaches as m_timeScale reaches 1, e.g. after 0.5 s at speed 2.
        if(m_scaleValue.magnitude != m_targetScale.magnitude)
        {
            m_timeScale += m_speedScale * Time.deltaTime;
            m_scaleValue = Vector2.Lerp(m_startScale, m_targetScale, m_timeScale);
            transform.localScale = m_scaleValue;
        }
        else
        {
            // Each swap restarts t at 0 and reverses the ends, so the next frame begins the
            // opposite leg.
            if(m_targetScale == m_minScale)
            {
                m_timeScale = 0f;
                m_startScale = m_minScale;
                m_targetScale = m_maxScale;
            }
            else
            {
                m_timeScale = 0f;
                m_startScale = m_maxScale;
                m_targetScale = m_minScale;
            }
        }
    }
}
