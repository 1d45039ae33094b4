/*
 * Shows one game message item's name and gold amount, and on receive sends its id to the server.
 */
using UnityEngine;

public class MessageGameItem : MonoBehaviour {

    public int id;
    public UILabel nameItem;
    public UILabel amount;

    public void Init(GameMessageModel item)
    {
        this.id = item.id;
        nameItem.text = item.name;
        amount.text = item.gold.ToString();
    }

    public void OnRecive()
    {
        FHNetworkManager.SendMessageToServer(new M_C_RecivePresent(this.id));
    }
}
