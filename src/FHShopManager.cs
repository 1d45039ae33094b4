using UnityEngine;
using UnityEngine.UI;
using TNetSdk;
using JsonFx.Json;

#region Stores 
#if USE_STORES
using Stores;
using Stores.Samsung;
using Stores.DataModel;
#endif
#endregion

public delegate void PurchaseItemCallback(int resultCode, ShopItem item, string nickname = "");
