/*
 * Shows the shop panel by activating it and playing its open animation; closing only plays the
 * close animation.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OpenShop() {
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("PanelOpenAnim");
    }

    public void CloseShop() {
        GetComponent<Animator>().Play("PanelCloseAnim");
    }
}
