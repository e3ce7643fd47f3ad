/*
 * Jafar (Asghar), the street seller of the story: he sells two items, DataBase.JafarItem1 and
 * JafarItem2, in turn. His talk ends with an offer of the next item on the Nim_Ui_JafarTicket
 * message (the item's Description); a yes buys it through InAppPurchases. Phone gift codes 203 and
 * 204 give the items as well. He is done when both are bought.
 */
using System;
using UnityEngine;

public class AsgharManager : MonoBehaviour
{
    static AsgharManager _refrence = null;
    public static AsgharManager Instance
    {
        get { return _refrence; }
    }

    public Conversation FirstConversation;
    public Conversation BackAgainConversation;
    public Conversation PurchaseSuccesfullConversation;
    public Nim_Ui_JafarTicket MyJafarTicket;

    void Awake()
    {
        _refrence = this;
    }

    public bool JafarDone
    {
        get { return DataBase.Instance.JafarItem1.Purchased && DataBase.Instance.JafarItem2.Purchased; }
    }

    DataBase.JafarItem GetItem(int index)
    {
        return index == 0 ? DataBase.Instance.JafarItem1 : DataBase.Instance.JafarItem2;
    }

    public void PlayDialog(Action end)
    {
        Play(FirstConversation, () => { Offer((bool positive) => { end(); }); });
    }

    public void BackAgainToAsgharVoice(Action<bool> result)
    {
        Play(BackAgainConversation, () => { Offer(result); });
    }

    void Offer(Action<bool> result)
    {
        if (JafarDone)
        {
            result(false);
            return;
        }
        int index = DataBase.Instance.JafarItem1.Purchased ? 1 : 0;
        MyJafarTicket.ShowMessege(GetItem(index).Description, (bool positive) =>
        {
            if (positive)
            {
                InAppPurchases.Instance.Buy(GetItem(index).InAppPurchaseId, (int i, bool successful, string desc) =>
                {
                    if (successful)
                        BuyAsgharStaffInPhone(index);
                    else
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying, "", "", (bool status) => { });
                });
            }
            result(positive);
        });
    }

    public void BuyAsgharStaffInPhone(int index)
    {
        GetItem(index).Purchased = true;
        Play(PurchaseSuccesfullConversation, () => { });
    }

    void Play(Conversation conversation, Action end)
    {
        Conversation con = Instantiate(conversation);
        con.Play(() =>
        {
            Destroy(con);
            end();
        });
    }
}
