/*
 * Shows one board entry in the list and opens it in the editor when clicked. Setup stores the data
 * and the owning BoardController and sets a truncated title. It then shows either the notice icon,
 * taking the seen flag from saved settings, or the suggestion icon with its status. Update copies
 * data.userSeen into the unseen icon every frame, so marking an entry seen in the editor clears
 * its icon.
 */
using System;
using static FHHttpClient;
using UnityEngine;

public class BoardItemController : MonoBehaviour
{
    public BoardData data;
   
    private BoardController boardController;
    private string spriteName;
    public UISprite noticeSprite;
    public UISprite noticeUnseenIcon;
    public UISprite suggestSprite;
    public UISprite suggestUnSeenIcon;
    public UISprite statusSprite;
    public UILabel statusLabel;
    public UILabel titleLabel;    
    
    
    public void Setup(BoardData boardData , BoardController board)
    {
        boardController = board;
        data = boardData;
        
        noticeSprite.gameObject.SetActive(false);
        suggestSprite.gameObject.SetActive(false);
        
        statusSprite.gameObject.SetActive(false);
        
        pickSpriteName();
        // Content of up to 15 characters is shown whole. Longer text keeps its first 14 characters
        // plus "...", so a 20-character text shows as 17 characters.
        titleLabel.text = boardData.content.Length <= 15 ? boardData.content : boardData.content.Substring(0, 14) + "...";
        if (data.boardType == BoardType.Notice)
        {
            noticeSprite.gameObject.SetActive(true);
            // Seen notice ids are stored as "id;" entries. Prefixing ";" lets the search for
            // ";id;" match whole ids only: ";3;7;" contains ";7;" for id 7 but not ";37;" for id
            // 37.
            boardData.userSeen = (";" + SavedSettings.instance.noticeIdSeen).Contains(";" + boardData.id + ";");
        }
        else
        {
            suggestSprite.gameObject.SetActive(true);
            suggestSprite.spriteName = spriteName;
            
            statusSprite.gameObject.SetActive(true);
            statusSprite.spriteName = spriteName;
            statusLabel.text = getStatusText();
        }
    }

    void Update()
    {
        if (data == null) return;
        if (data.boardType == BoardType.Notice)
        {
            noticeUnseenIcon.gameObject.SetActive(!data.userSeen);
        }
        else
        {
            suggestUnSeenIcon.gameObject.SetActive(!data.userSeen);
        }
    }

    private void pickSpriteName()
    {
        // Only a suggestion that has a reply gets the _02 sprite; notices and unanswered
        // suggestions get _01.
        if (data.boardType == BoardType.Suggest && !string.IsNullOrEmpty(data.reply))
        {
            spriteName = "FB_ui_notice_butten_02";
        }
        else
        {
            spriteName = "FB_ui_notice_butten_01";
        }
    }

    private string getStatusText()
    {
        if (string.IsNullOrEmpty(data.reply))
        {
            return ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.OCCUPY_BATTLE_107);
        }
        return ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.OCCUPY_BATTLE_100);
    }

    /// <summary>
    /// Opens the shared editor in edit mode for this entry.
    /// </summary>
    public void OnItemClick()
    {
        boardController.EditItem(this);
    }
    
}
