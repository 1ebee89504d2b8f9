/*
 * Fills a progress bar in four animated steps, each to a random higher target with a pause between
 * them, then loads the Main scene. Update animates while m_isLoading is set. OnNextStep clears
 * that flag and picks the next target, and WaitNextStep sets it again after m_timeSwitchStep
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingEffect : MonoBehaviour
{
    [SerializeField] private Image m_imageLoadInProgress;
    [SerializeField] private Text m_textLoadInProgress;

    [SerializeField] private float m_loadingSpeed;
    [SerializeField] private float m_timeSwitchStep;

    private const int MAX_LOADING_VALUE = 100;
    private const int MAX_STEP          = 4;

    private int     m_loadingValue;
    private int     m_loadingStep;
    //Range 0 - 1
    private float   m_loadingEndStepAmount;
    private float   m_loadingBeginStepAmount;

    private bool    m_isLoading;
    private bool    m_isSceneSwitching;

    private float   m_timeRemaining;

    void Start()
    {
        OnStartLoading();
    }

    void Update()
    {
        m_textLoadInProgress.text = (int)(m_imageLoadInProgress.fillAmount * MAX_LOADING_VALUE) + "%";

        if(m_isLoading) {
            // m_timeRemaining runs from 0 to 1 over m_loadingSpeed seconds as the Lerp factor;
            // Lerp clamps it, so the bar holds at the step target.
            m_timeRemaining += Time.deltaTime / m_loadingSpeed;
            m_imageLoadInProgress.fillAmount = Mathf.Lerp(m_loadingBeginStepAmount, m_loadingEndStepAmount, m_timeRemaining);

            // Example: the first target is 0.4. When the fill reaches 0.4, step 2 picks a target
            // between 0.4 and 1, step 3 does the same, and step 4 forces 1.
            if(m_imageLoadInProgress.fillAmount >= m_loadingEndStepAmount && m_loadingStep < MAX_STEP) {
                OnNextStep();
            }

            // This is normally reached only in the last step, whose target is 1; the flag keeps
            // the scene load from starting twice.
            if(m_imageLoadInProgress.fillAmount >= 1 && !m_isSceneSwitching) {
                m_isSceneSwitching = true;
                m_imageLoadInProgress.fillAmount = 0;
                OnSwitchScene();
            }
        }
    }

    public void OnStartLoading()
    {
        Debug.Log("Started Loading");
        m_loadingValue              = 0;
        m_isSceneSwitching          = false;
        m_imageLoadInProgress.fillAmount = 0;

        m_loadingEndStepAmount      = UnityEngine.Random.Range(0.1f, 1f);
        m_loadingBeginStepAmount    = 0f;

        m_loadingStep               = 1;
        m_timeRemaining             = 0;

        m_isLoading                 = true;
    }

    private void OnNextStep()
    {
        m_loadingStep++;

        m_isLoading                 = false;

        // Drawing from the previous target up to 1 keeps each target at or above the last one.
        m_loadingEndStepAmount      = UnityEngine.Random.Range(m_loadingEndStepAmount, 1f);

        if(m_loadingStep == MAX_STEP) {
            m_loadingEndStepAmount  = 1f;
        }

        m_timeRemaining             = 0f;

        // The next step starts from the current fill, so the bar never jumps backward.
        m_loadingBeginStepAmount    = m_imageLoadInProgress.fillAmount;

        Debug.Log("Next Loading from: " + m_loadingBeginStepAmount + " to: " + m_loadingEndStepAmount);

        StartCoroutine(WaitNextStep());
    }

    IEnumerator WaitNextStep()
    {
        yield return new WaitForSeconds(m_timeSwitchStep);

        m_isLoading                 = true;
    }

    private void OnSwitchScene()
    {
        m_isLoading = false;

        StartCoroutine(ReloadScene());
    }

    IEnumerator ReloadScene()
    {
        yield return new WaitForSeconds(0.01f);
        // Loads the scene named Main, which must be included in the build's scene list.
        Application.LoadLevel("Main");
    }
}
