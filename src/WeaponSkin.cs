/*
 * Runs the weapon skin panel, where each button shows, from PlayerProfile's skin states, whether
 * its skin can be bought, equipped or is already equipped. Clicking an unowned skin tries to buy
 * it, and clicking an owned one equips it. Both paths mark the previously equipped skin ACTIVED,
 * mark the chosen one SELECTED and update SkinIdEquipped, so one skin stays selected. After a
 * click the buttons and UIManager's equipped weapon image are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSkin : MonoBehaviour {
    [SerializeField] private Text m_totalCoin;
    [SerializeField] private List<Text> m_txtAmounts;
    [SerializeField] private List<GameObject> m_Btts;

    [SerializeField] private AudioClip m_clipGacha;
    [SerializeField] private AudioClip m_clipDismiss;

    void Update() {

    }

    public void UpdateItemUI() {
        // Buttons, amount texts and GameDefine.AMOUNT_ITEM entries are matched by index, and each
        // index must also be a valid skin id. A state outside the three handled here keeps cyan
        // with an empty label.
        for (int i = 0; i < m_Btts.Count; i++) {
            string text = string.Empty;
            var color = Color.cyan;
            if(PlayerProfile.Instance.GetSkin(i) == WeaponSkinStt.NON_ACTIVE) {
                color = new Color(0.4070045f, 0.7f, 0f, 1f);
                text = "BUY";
            }
            else
            if (PlayerProfile.Instance.GetSkin(i) == WeaponSkinStt.ACTIVED)
            {
                color = new Color(0.4332948f, 0.6423758f, 0.8584906f, 1f);
                text = "EQUIP";
            }
            else if(PlayerProfile.Instance.GetSkin(i) == WeaponSkinStt.SELECTED)
            {
                color = new Color(0.2440051f, 0.3207547f, 0.1891242f, 1f);
                text = "EQUIPPED";
            }
            m_Btts[i].GetComponent<Image>().color = color;
            m_Btts[i].transform.GetChild(0).GetComponent<Text>().text = text;
            m_txtAmounts[i].text = "" + GameDefine.AMOUNT_ITEM[i];
        }
        // Replaces the price shown for index 0 after the loop has written it.
        m_txtAmounts[0].text = "Free";
    }

    public void OpenWeaponSkin() {
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("PanelOpenAnim");
        m_totalCoin.text = "" + PlayerProfile.Instance.TotalCoin;
        UpdateItemUI();
    }

    public void CloseWeaponSkin() {
        GetComponent<Animator>().Play("PanelCloseAnim");
    }

    public void ButtonOnClick(int idx) {
        if (PlayerProfile.Instance.GetSkin(idx) == WeaponSkinStt.NON_ACTIVE)
        {
            BuySkin(idx);
        }
        else if (PlayerProfile.Instance.GetSkin(idx) == WeaponSkinStt.ACTIVED) {
            // The old skin is demoted before the new one is selected; SetSkin and SkinIdEquipped
            // both save to PlayerPrefs. Clicking the SELECTED skin changes nothing but still
            // refreshes the UI.
            PlayerProfile.Instance.SetSkin(PlayerProfile.Instance.SkinIdEquipped, WeaponSkinStt.ACTIVED);
            PlayerProfile.Instance.SetSkin(idx, WeaponSkinStt.SELECTED);
            PlayerProfile.Instance.SkinIdEquipped = idx;
            UIManager.Instance.AddAudioSrcToPlay();
        }

        UpdateItemUI();
        UIManager.Instance.UpdateWeaponEquipped();
    }

    private void BuySkin(int idx) {
        // A balance equal to the price is enough. The bought skin is equipped at once, and the
        // deduction is saved through TotalCoin's setter.
        if(PlayerProfile.Instance.TotalCoin >= GameDefine.AMOUNT_ITEM[idx]) {
            PlayerProfile.Instance.TotalCoin -= GameDefine.AMOUNT_ITEM[idx];
            PlayerProfile.Instance.SetSkin(PlayerProfile.Instance.SkinIdEquipped, WeaponSkinStt.ACTIVED);
            PlayerProfile.Instance.SetSkin(idx, WeaponSkinStt.SELECTED);
            PlayerProfile.Instance.SkinIdEquipped = idx;
            m_totalCoin.text = "" + PlayerProfile.Instance.TotalCoin;
            UIManager.Instance.ShowDialog("Transaction success!");
            UIManager.Instance.AddAudioSrcToPlay(m_clipGacha);
        }
        else {
            UIManager.Instance.ShowDialog("You are not enough coin!");
            UIManager.Instance.AddAudioSrcToPlay(m_clipDismiss);
        }
    }
}
