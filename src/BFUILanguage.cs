using System.Collections;
using UnityEngine;

public class BFUILanguage : MonoBehaviour
{
    public GameObject[] selectLanguage;
    int nSelectLanguage = 0;

	// Use this for initialization
	void Start () 
    {
        // OK without a pick keeps the current language.
        nSelectLanguage = (int)FHLocalization.instance.currLang;
        for (int i = 0; i < selectLanguage.Length; ++i)
        {
            // Assumes the order of selectLanguage matches the values of FHLocalization.Language.
            bool isSelect = (i == (int)FHLocalization.instance.currLang);
            selectLanguage[i].transform.FindChild("checked").transform.gameObject.SetActive(isSelect);
        }
	}

    public void Init()
    {
        Start();
    }


    // Update is called once per frame
    void Update () 
    {
	}

    /// <summary>
    /// Finds the chosen entry by the clicked object's name, so entry names must be unique.
    /// </summary>
    public void SelectLanguage()
    {
        string selectedName = UICamera.selectedObject.name;

        for (int i=0; i<selectLanguage.Length; i++)
        {
            if(selectLanguage[i].name == selectedName)
            {
                nSelectLanguage = i;
                selectLanguage[i].transform.FindChild("checked").transform.gameObject.SetActive(true);
            }
            else
            {
                selectLanguage[i].transform.FindChild("checked").transform.gameObject.SetActive(false);
            }
        }
    }

    public void OnOK()
    {
		FHLocalization.Language currentSelectedlanguage = FHLocalization.Language.English;
		// With no selection since the dialog was opened, Init has set the index to the current
		// language.
		currentSelectedlanguage = (FHLocalization.Language)nSelectLanguage;

        // Closing starts before the change, so the reverse tween begins before the new language is
        // applied.
        OnCancel();

        FHLocalization.instance.ChangeLanguage(currentSelectedlanguage);
    }

    public void OnCancel()
    {
        // hide popup
        gameObject.GetComponent<TweenScale>().PlayReverse();
        StartCoroutine(OnClose());
    }

    IEnumerator OnClose()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenScale>().duration);
        gameObject.SetActive(false);
    }
}
