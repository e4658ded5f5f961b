// Stand-in for the game server's client: the server is not part of this project. It keeps what the
// server would hold and logs each call.
using UnityEngine;

public class ServerInterface_Secure : Singleton<ServerInterface_Secure>
{
    /// <summary>The item levels as the server holds them, in ItemManager's save format.</summary>
    [System.NonSerialized] public string itemLevel;

    public void SetItemLevel()
    {
        itemLevel = Singleton<ItemManager>.Instance.GetItemLevelString();
        Debug.Log("Server: item levels " + itemLevel);
    }
}
