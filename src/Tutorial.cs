/*
 * Walks the player through six tutorial panels, one per NextStep call, and sets the tutorial
 * canvas's sorting order for each. StartTutorial resets the counter and shows the first panel. The
 * seventh call clears GameController's IsTutorialInProcess flag, which Player checks before
 * shooting, and destroys the tutorial object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	// tutorial offset
	private const int LAYOUT_STEP_0 = 25;
	private const int LAYOUT_STEP_1 = 15;
	private const int LAYOUT_STEP_2 = 10;
	private const int LAYOUT_STEP_3 = 5;
	private const int LAYOUT_STEP_4 = 0;
	private const int LAYOUT_STEP_5 = 100;
	[SerializeField] private Canvas m_tutorialCanvas;
    [SerializeField] private List<GameObject> m_tutorialStepPanels;
	/// <summary>
	/// Starts at 0, so the first NextStep shows step 1, which is panel index 0.
	/// </summary>
	private int m_step;


	void Start()
    {
        
    }

    public void StartTutorial() {
        m_step = 0;
        NextStep();
    }

    public void NextStep() {
        m_step++;
        Debug.Log("Tutorial : Step == "+ m_step);

        switch (m_step)
        {
            case 1:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_0;
				OpenUIPanel(0);
                break;
            case 2:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_1;
				OpenUIPanel(1);
				break;
            case 3:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_2;
				OpenUIPanel(2);
				break;
            case 4:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_3;
				OpenUIPanel(3);
				break;
            case 5:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_4;
				OpenUIPanel(4);
				break;
            case 6:
				m_tutorialCanvas.sortingOrder = LAYOUT_STEP_5;
				OpenUIPanel(5);
				break;
            default:
                GameController.Instance.IsTutorialInProcess = false;
                Destroy(gameObject);
                break;
        }

        // Runs on every step, including the last one after Destroy is requested, because Destroy
        // only takes effect at the end of the frame.
        UIManager.Instance.AddAudioSrcToPlay();
    }

    private void OpenUIPanel(int idOpen)
    {
        for (int i = 0; i < m_tutorialStepPanels.Count; i++)
        {
            m_tutorialStepPanels[i].SetActive(false);
        }
        // The list needs at least six panels, since step 6 opens index 5.
        m_tutorialStepPanels[idOpen].SetActive(true);
    }
}
