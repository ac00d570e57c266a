/*
 * Shows the highlight object for whichever of six home menu tabs is selected and hides the other
 * five. It also stores that tab's position in GlobalScript.Instance.SelectionHomeIndex, then sets
 * the button sound effect volume from the global sound setting.
 */
using UnityEngine;

public class BottomMenu : MonoBehaviour
{
    public GameObject p1ActiveButton;
    public GameObject vsActiveButton;
    public GameObject missionActiveButton;
    public GameObject charactorActiveButton;
    public GameObject shopActiveButton;
    public GameObject otherActiveButton;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ChangeActive(HomeMenu.TopMenuType topMenuType)
    {
        // If any of the six objects is unassigned, the call does nothing: no object changes, and
        // neither the index nor the volume is set.
        if (p1ActiveButton == null || vsActiveButton == null || missionActiveButton == null || charactorActiveButton == null ||
            shopActiveButton == null || otherActiveButton == null)
        {
            return;
        }

        // Everything is hidden first, so at most one highlight is left visible afterwards.
        p1ActiveButton.SetActive(false);
        vsActiveButton.SetActive(false);
        missionActiveButton.SetActive(false);
        charactorActiveButton.SetActive(false);
        shopActiveButton.SetActive(false);
        otherActiveButton.SetActive(false);

        // Tabs map in order to indexes 0 through 5; for example, Shop gives 4. A value not listed
        // leaves all six hidden and the index unchanged.
        switch (topMenuType)
        {
            case HomeMenu.TopMenuType.P1Select:
                GlobalScript.Instance.SelectionHomeIndex = 0;
                p1ActiveButton.SetActive(true);
                break;
            case HomeMenu.TopMenuType.VSSelect:
                GlobalScript.Instance.SelectionHomeIndex = 1;
                vsActiveButton.SetActive(true);
                break;
            case HomeMenu.TopMenuType.Mission:
                GlobalScript.Instance.SelectionHomeIndex = 2;
                missionActiveButton.SetActive(true);
                break;
            case HomeMenu.TopMenuType.Charactor:
                GlobalScript.Instance.SelectionHomeIndex = 3;
                charactorActiveButton.SetActive(true);
                break;
            case HomeMenu.TopMenuType.Shop:
                GlobalScript.Instance.SelectionHomeIndex = 4;
                shopActiveButton.SetActive(true);
                break;
            case HomeMenu.TopMenuType.Other:
                GlobalScript.Instance.SelectionHomeIndex = 5;
                otherActiveButton.SetActive(true);
                break;
        }

        // Volume is 1 when IsSound is true and 0 otherwise.
        ButtonSuport.SetSEVolume(GlobalScript.Instance.IsSound ? 1 : 0);
    }

}
