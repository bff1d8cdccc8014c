/*
 * A lazily created singleton holding a fixed list of coin packs. The first call to Get builds the
 * instance and fills items through Load, and every later call returns that same object and list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsShop
{
    private static ItemsShop instance = null;
    public List<ShopItem> items;

    public static ItemsShop Get()
    {
        if (instance == null)
        {
            instance = new ItemsShop();
            // Load returns this, so the reassignment keeps the object just created.
            instance = instance.Load();
        }
        return instance;
    }

    private ItemsShop Load()
    {
        items = new List<ShopItem>();

        items.Add(new ShopItem(100000, ShopItem.Type.MONEY, 1.99f, " ", "mh.pack1"));
        items.Add(new ShopItem(200000, ShopItem.Type.MONEY, 2.99f, "-25%", "mh.pack2"));
        items.Add(new ShopItem(400000, ShopItem.Type.MONEY, 4.99f, "-50%", "mh.pack3"));
        items.Add(new ShopItem(800000, ShopItem.Type.MONEY, 9.99f, "-60%", "mh.pack4"));
        items.Add(new ShopItem(3000000, ShopItem.Type.MONEY, 24.99f, "-75%", "mh.pack5"));
        items.Add(new ShopItem(8000000, ShopItem.Type.MONEY, 49.99f, "-80%", "mh.pack6"));

        return this;
    }
}
