// Stand-in for the in-app billing wrapper: prints what it was asked; every purchase is answered unpaid.
using System;
using UnityEngine;

namespace Rooster
{
public class PurchaseCallBack
{
    public bool success;
}

public class InAppManager : Singleton<InAppManager>
{
    bool paid;

    /// <summary>Test only: the next purchase is answered paid.</summary>
    public void AnswerNextPurchasePaid() { paid = true; }

    public void PurchaseProduct(string sku, Action<PurchaseCallBack> callback)
    {
        Engine.Log("[Billing] PurchaseProduct " + sku + (paid ? ": paid" : ": unpaid"));
        var answer = new PurchaseCallBack { success = paid };
        paid = false;
        callback(answer);
    }
}
}
