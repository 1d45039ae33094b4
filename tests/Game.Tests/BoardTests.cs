using System.Linq;
using ServerStandIn;
using UnityEngine;
using Xunit;

public class BoardTests : AccountScreenTest
{
    static BoardController MakeBoard()
    {
        var b = new GameObject("Board").AddComponent<BoardController>();
        var row = Go("Row", b.transform);
        // The row is a template that stays inactive; the posts on the board are counted under
        // suggestGrid through Rows.
        row.SetActive(false);
        Fill(row.AddComponent<BoardItemController>());
        b.boardItemController = row;
        var e = Fill(Fill(b).editboardController);
        e.contentInput.label = Add<UILabel>("InputLabel", e.contentInput.transform);
        e.gameObject.SetActive(false);
        return b;
    }

    static BoardItemController[] Rows(BoardController b)
    {
        return b.suggestGrid.GetComponentsInChildren<BoardItemController>();
    }

    [Fact]
    public void BoardListsNoticesAndOwnSuggestionsWhichAreReadWrittenAndDeleted()
    {
        StartServer();
        var me = SignIn("Ann");
        var s = server.State;
        // Type 0 is a notice and type 1 is a suggestion. The third post belongs to another member,
        // so the board must leave it out, which leaves two rows.
        s.Board.Add(new BoardPost { id = s.NextId(), boardType = 0, content = "Welcome to the season of big fish", createDate = "2026-12-01" });
        s.Board.Add(new BoardPost { id = s.NextId(), boardType = 1, memberID = me.memberID, content = "More guns", reply = "Soon!", replyDate = "2026-12-02" });
        s.Board.Add(new BoardPost { id = s.NextId(), boardType = 1, memberID = "other", content = "Not mine" });
        var b = MakeBoard();
        b.ShowBoard();
        RunUntil(() => !b.waiting.activeSelf);
        FrameLoop.Step();
        var rows = Rows(b);
        // The member's own suggestion is listed before the notice, and the long notice title is
        // cut to "Welcome to the...".
        Assert.Equal(new[] { "More guns", "Welcome to the..." }, rows.Select(r => r.titleLabel.text));
        Assert.Equal(("FB_ui_notice_butten_02", Text((int)FHLocalization.TID.OCCUPY_BATTLE_100)), (rows[0].suggestSprite.spriteName, rows[0].statusLabel.text));
        Assert.True(rows[0].suggestUnSeenIcon.gameObject.activeSelf && rows[1].noticeUnseenIcon.gameObject.activeSelf);

        var e = b.editboardController;
        rows[1].OnItemClick();
        Assert.Equal(("Welcome to the season of big fish", "2026-12-01"), (e.contentLabel.text, e.createDateLabel.text));
        // Opening a notice saves its id followed by ";" in the settings. After going back, this is
        // what clears the notice's unseen icon.
        Assert.Equal(s.Board[0].id + ";", SavedSettings.instance.noticeIdSeen);
        e.OnBackClick();
        FrameLoop.Step();
        Assert.False(rows[1].noticeUnseenIcon.gameObject.activeSelf);

        rows[0].OnItemClick();
        Assert.Equal(("Soon!", "2026-12-02"), (e.replyLabel.text, e.replyDate.text));
        Assert.True(e.deleteButton.activeSelf && e.replyItem.activeSelf);
        // Reading an answered suggestion marks it as seen on the server before the delete is
        // tried.
        RunUntil(() => s.Board[1].userSeen);
        e.OnDeleteClick();
        // The delete reloads the board: one row is left, and the server keeps 2 of its 3 posts.
        RunUntil(() => Rows(b).Length == 1 && !b.waiting.activeSelf);
        Assert.Equal(2, s.Board.Count);

        b.WriteBoard();
        Assert.True(e.submitButton.activeSelf && e.contentInput.gameObject.activeSelf);
        e.contentInput.value = "Bigger nets please";
        e.OnSubmitClick();
        // A submit returns to the main board after a reload, and the new suggestion is listed
        // first.
        RunUntil(() => Rows(b).Length == 2 && b.mainBoard.activeSelf);
        Assert.Equal(("Bigger nets please", me.memberID), (s.Board.Last().content, s.Board.Last().memberID));
        Assert.Equal(Text((int)FHLocalization.TID.OCCUPY_BATTLE_107), Rows(b)[0].statusLabel.text);
    }
}
