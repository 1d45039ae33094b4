/*
 * Runs the board entry editor in one of two modes, chosen by OnInit. Write mode is for a new
 * suggestion and is used when no item is given; the other mode shows an existing notice or
 * suggestion. Opening an unseen entry marks it seen: notices are marked locally and in saved
 * settings, suggestions through a server request. Submit and delete each send a request and then
 * call ShowBoard, which reloads the list and hides this editor whatever the result.
 */
using FH;
using static FHHttpClient;
using UnityEngine;

public class EditBoardController : MonoBehaviour
{
    /// <summary>
    /// Null in write mode, which makes OnDeleteClick do nothing there.
    /// </summary>
    private BoardController boardController;
    private BoardData boardData;
    public UIInput contentInput;
    public UILabel contentLabel;
    public UILabel createDateLabel;
    public UILabel replyLabel;
    public UILabel replyDate;
    public UITable editTable;
    public UIScrollView editScrollView;
    public UISprite typeSprite;
    public UILabel typeLabel;
    public GameObject replyItem;
    public GameObject deleteButton;
    public GameObject submitButton;
    public GameObject statusIcon;

    public void OnInit(BoardController board,BoardItemController boardItemController)
    {
        // Every optional part starts hidden so each mode shows only its own parts, whichever mode
        // ran before.
        deleteButton.SetActive(false);
        submitButton.SetActive(false);
        statusIcon.SetActive(false);
        replyItem.SetActive(false);
        contentInput.gameObject.SetActive(false);
        contentLabel.gameObject.SetActive(false);
        
        boardController = board;
        resetData();
        // write mode
        if (boardItemController == null )
        {                       
            boardData = null;
            contentInput.gameObject.SetActive(true);
            submitButton.SetActive(true);
            createDateLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.OCCUPY_BATTLE_104);
            // A new entry is always a suggestion, so its type shows the suggestion sprite and
            // label.
            typeSprite.spriteName = "FB_ui_notice_butten_02";
            typeLabel.text = getTextByType(BoardType.Suggest);
        }
        else // edit mode
        {
            boardData = boardItemController.data;
            contentLabel.gameObject.SetActive(true);
            // Takes the sprite from the list item's suggestion icon, which Setup sets only for
            // suggestions.
            typeSprite.spriteName = boardItemController.suggestSprite.spriteName;
            typeLabel.text = getTextByType(boardData.boardType);
            if (boardData.boardType == BoardType.Notice)
            {
                contentLabel.text = boardData.content;
                createDateLabel.text = boardData.createDate;
                if (!boardData.userSeen)
                {
                    boardItemController.data.userSeen = true;
                    // Appends "id;" to the saved list, the format that BoardItemController.Setup
                    // searches with ";id;", and saves it at once.
                    SavedSettings.instance.noticeIdSeen = SavedSettings.instance.noticeIdSeen + boardData.id + ";";
                    SavedSettings.Save();
                }
            }
            else
            {
                contentLabel.text = boardData.content;
                createDateLabel.text = boardData.createDate;
                deleteButton.SetActive(true);
                if (!boardData.userSeen)
                {
                    boardItemController.data.userSeen = true;
                    // The flag is set locally before the request and the response is ignored, so
                    // the unseen icon clears even if the request fails.
                    UtilityRequest.UserSeenSuggest( boardData.id,(response)=>
                    {
                    });  
                }
                // The reply row appears only for a non-empty reply.
                if (!string.IsNullOrEmpty(boardData.reply) && boardData.reply != null)
                {
                    Debug.LogWarning("have replay: "+boardData.reply);
                    replyItem.SetActive(true);
                    replyLabel.text = boardData.reply;
                    replyDate.text = boardData.replyDate;
                }

            }
        }
        
        // Runs after all visibility changes so the table lays out only the active rows, and then
        // the scroll position is reset.
        editTable.Reposition();
        editScrollView.ResetPosition();
    }

    private string getTextByType(BoardType boardType)
    {
        if (boardType == BoardType.Notice)
        {
            return ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.OCCUPY_BATTLE_102);
        }
        return ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.OCCUPY_BATTLE_101);
    }

    private void resetData()
    {
        replyDate.text = string.Empty;
        contentInput.label.text = string.Empty;
        contentInput.value = string.Empty;
    }


    public void OnBackClick()
    {
        // Clears the input so a later write starts empty. The list is not reloaded.
        resetData();
        boardController.BackToMainBoard();
    }

    public void OnSubmitClick()
    {
        boardController.waiting.SetActive(true);
        // Sends the current input text. The board reloads whatever the result, so a failed submit
        // just returns to the list.
        UtilityRequest.SubmitSuggest(contentInput.value, (response) =>
        {
            boardController.waiting.SetActive(false);
            if (response.resultCode == FHHttpClient.OK)
            {
                Debug.LogWarning("submit success");
            }
            
            boardController.ShowBoard();
        });
    }

    public void OnDeleteClick()
    {
        if (boardData != null)
        {
            boardController.waiting.SetActive(true);
            UtilityRequest.DeleteSuggest( boardData.id ,(response) =>
            {
                boardController.waiting.SetActive(false);
                if (response.resultCode == FHHttpClient.OK)
                {
                    Debug.LogWarning("delete success");
                }

                boardController.ShowBoard();
            });
        }
    }
}
