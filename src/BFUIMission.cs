/*
 * Builds a mission list dialog by filling a UIGrid with item prefab instances when the dialog is
 * initialised, and hides it through GuiManager on close.
 */
using System.Collections.Generic;
using UnityEngine;

public class BFUIMission : UIBaseDialogHandler
{
    public UIGrid grid;
    public GameObject itemPrefab;
    List<GameObject> itemlist = new List<GameObject>();  

    public override void OnInit()
    {
        // Ten copies are made, each placed under the grid at unit scale, with the grid
        // repositioned after every addition.
        for (int i = 0; i < 10; ++i)
        {
            GameObject go = Instantiate(itemPrefab);
            itemlist.Add(go);
            go.SetActive(true);
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            grid.Reposition();
        }
    }

    public override void OnBeginShow(object parameter)
    {
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFMission);
    }
}
