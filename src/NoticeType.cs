using UnityEngine;
using UnityEngine.UI;

public enum NoticeType
{
    /// <summary>
    /// Values 1 and 2 are sent or stored, so keep them fixed.
    /// </summary>
    None = 0,   // Hiện tại chưa dùng đến.
    KillBoss = 1,   // Thông báo khi kill boss ở tất cả các bàn, trừ bàn nổ boss.
    System = 2,
}
