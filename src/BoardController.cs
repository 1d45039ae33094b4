/*
 * Shows the board list and switches between it and the shared editor. ShowBoard clears the grid,
 * hides the editor and requests board data. On an OK result it builds one item per entry from the
 * template object. WriteBoard and EditItem hide the list and open the editor, in write mode with a
 * null item or in edit mode for the clicked item.
 */
using System;
using System.Collections.Generic;
using FH;
using static FHHttpClient;
using UnityEngine;

public class BoardController : MonoBehaviour
{
    public GameObject mainBoard;
    public EditBoardController editboardController;
    public UIScrollView suggestScrollview;
    public UIGrid suggestGrid;
    public GameObject boardItemController;
    public GameObject waiting;

    public void ShowBoard()
    {
        NGUITools.DestroyChildren(suggestGrid.transform);
        editboardController.gameObject.SetActive(false);
        mainBoard.SetActive(true);
        waiting.SetActive(true);
        // On a non-OK result the spinner is hidden and the grid stays empty, because it was
        // cleared above.
        UtilityRequest.GetBoardData(1, (response) =>
        {
            waiting.SetActive(false);
            if (response.resultCode == FHHttpClient.OK)
            {
                setup(response.boardDatas);
            }
        });
    }

    private void setup(List<BoardData> boardDatas)
    {
        Debug.LogWarning("setup board data : "+boardDatas.Count);
        foreach (BoardData data in boardDatas)
        {
            // Copies the template, activates it, and resets its scale and position under the grid
            // so that Reposition can lay it out.
            GameObject boardItem = Instantiate(boardItemController);
            boardItem.SetActive(true);
            boardItem.transform.parent = suggestGrid.transform;
            boardItem.transform.localScale = Vector3.one;
            boardItem.transform.localPosition = Vector3.zero;
            boardItem.GetComponent<BoardItemController>().Setup(data,this);
        }
        suggestGrid.Reposition();
        suggestScrollview.ResetPosition();
    }

    public void WriteBoard()
    {
        mainBoard.SetActive(false);
        editboardController.gameObject.SetActive(true);
        editboardController.OnInit(this,null);
        
    }
    public void EditItem(BoardItemController itemController)
    {
        mainBoard.SetActive(false);
        editboardController.gameObject.SetActive(true);
        editboardController.OnInit(this,itemController);
    }
    
    public void BackToMainBoard()
    {
        mainBoard.SetActive(true);
        editboardController.gameObject.SetActive(false);
    }
}
