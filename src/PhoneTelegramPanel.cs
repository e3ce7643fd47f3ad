/*
 * The phone's telegram chat with the buyer of the car the player advertised (PlayerInformation
 * CurrentAds), shown at game over once the buyer's answer time has come. When the panel opens
 * and it is the buyer's turn, the buyer writes: a first offer of CurrentAds.Price, or, after the
 * player's asking price, agreement when it is within the buyer's limit (CusomerRatioBuying of the
 * car's second-hand value), a higher offer (LastRatio up by CusomerOffsetBuying, at most the limit),
 * or a refusal once the limit was offered already. A listing that will not sell (EndTimeLength -1)
 * gets a refusal at once. The player then agrees, refuses or bargains an asking price with the
 * ChooneSystem, after which the buyer answers on a later game over (RandomTime(true)).
 * An agreement goes through the Signature; signing sells the car for the agreed price.
 * A refusal ends the listing and the car is usable again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneTelegramPanel : MonoBehaviour
{
    public GameObject MyGameObject;
    public Signature MySignature;
    public event Action OnExit;

    public GameObject PhoneObj;
    public Image CustomerPhoto;
    public Text CustomerNameText;
    public RectTransform MessagesParent;
    public TelegramMessage MessagePrefab;
    public GameObject AnswerButtons;
    public ChooneSystem MyChooneSystem;
    public PhoneOkButtons SignatureOkButton;
    public PhoneOkButtons CloseOkButton;

    private List<TelegramMessage> _messages = new List<TelegramMessage>();

    private PlayerInformation.AdsedDetail Ads
    {
        get { return PlayerInformation.Instance.CurrentAds; }
    }

    void OnEnable()
    {
        MySignature.OnFinishSignature += Sell;
        MyChooneSystem.OnOkClick += OnChooneOk;

        PhoneObj.SetActive(true);
        MySignature.MyGameObject.SetActive(false);
        MyChooneSystem.MyGameObject.SetActive(false);
        AnswerButtons.SetActive(false);
        SignatureOkButton.MyGameObject.SetActive(false);
        CloseOkButton.MyGameObject.SetActive(false);

        CustomerPhoto.sprite = DataBase.Instance.CustomerPhotos[DataBase.Instance.ActiveCustomerPhotoNumber];
        CustomerNameText.text = DataBase.Instance.CustomerNames[DataBase.Instance.ActiveCustomerNameNumber];

        Ads.Load();
        switch (Ads.CurrentCustomer)
        {
            case PlayerInformation.AdsedDetail.CustomerState.Choone:
                if (Ads.MessageData.Count > 0 && Ads.MessageData[Ads.MessageData.Count - 1].Type == TelegramMessage.MessageType.White)
                {
                    // The player left the buyer's last message unanswered.
                    Ads.AddMessage(TelegramMessage.MessageType.White, Pick(DataBase.Instance.CustomerContinueMessage), 0);
                    AnswerButtons.SetActive(true);
                }
                else
                {
                    CustomerTurn();
                }
                break;
            case PlayerInformation.AdsedDetail.CustomerState.Agree:
                SignatureOkButton.MyGameObject.SetActive(true);
                break;
            default:
                CloseOkButton.MyGameObject.SetActive(true);
                break;
        }
        ShowMessages();
    }

    void OnDisable()
    {
        MySignature.OnFinishSignature -= Sell;
        MyChooneSystem.OnOkClick -= OnChooneOk;
    }

    void CustomerTurn()
    {
        float value = Ads.Car.CalcuteSecondCarPrice();

        if (Ads.MessageData.Count == 0)
        {
            if (Ads.EndTimeLength == -1)
            {
                CustomerRefuses();
                return;
            }
            Ads.AddMessage(TelegramMessage.MessageType.White, PriceText(DataBase.Instance.CustomerFirstMessage, Ads.Price), 0);
            AnswerButtons.SetActive(true);
        }
        else if (Ads.Price <= Ads.CusomerRatioBuying * value)
        {
            Ads.AddMessage(TelegramMessage.MessageType.White, PriceText(DataBase.Instance.CustomerAgreementMessege, Ads.Price), 0);
            Ads.AddMessage(TelegramMessage.MessageType.Sticker, string.Empty, UnityEngine.Random.Range(0, DataBase.Instance.TelegramSticker.Length));
            Ads.CurrentCustomer = PlayerInformation.AdsedDetail.CustomerState.Agree;
            SignatureOkButton.MyGameObject.SetActive(true);
        }
        else if (Ads.LastRatio < Ads.CusomerRatioBuying)
        {
            Ads.LastRatio = Mathf.Min(Ads.CusomerRatioBuying, Ads.LastRatio + Ads.CusomerOffsetBuying);
            Ads.Price = Mathf.RoundToInt(Ads.LastRatio * value);
            Ads.AddMessage(TelegramMessage.MessageType.White, PriceText(DataBase.Instance.CustomerBargainMessage, Ads.Price), 0);
            AnswerButtons.SetActive(true);
        }
        else
        {
            CustomerRefuses();
        }
    }

    void CustomerRefuses()
    {
        Ads.AddMessage(TelegramMessage.MessageType.White, Pick(DataBase.Instance.CustomerOppositionMesssage), 0);
        EndAdvertise();
        CloseOkButton.MyGameObject.SetActive(true);
    }

    void EndAdvertise()
    {
        Ads.CurrentCustomer = PlayerInformation.AdsedDetail.CustomerState.No;
        Ads.Car.CurrentAvailblity = DataBase.CarAvailblity.Usable;
        PlayerInformation.Instance.Adveritised = false;
    }

    public void OnAgreeClick()
    {
        Ads.AddMessage(TelegramMessage.MessageType.Green, PriceText(DataBase.Instance.PlayerAgreementMessage, Ads.Price), 0);
        Ads.CurrentCustomer = PlayerInformation.AdsedDetail.CustomerState.Agree;
        AnswerButtons.SetActive(false);
        SignatureOkButton.MyGameObject.SetActive(true);
        ShowMessages();
    }

    public void OnNoClick()
    {
        Ads.AddMessage(TelegramMessage.MessageType.Green, Pick(DataBase.Instance.PlayerOppositionMesssage), 0);
        EndAdvertise();
        AnswerButtons.SetActive(false);
        CloseOkButton.MyGameObject.SetActive(true);
        ShowMessages();
    }

    public void OnChooneClick()
    {
        AnswerButtons.SetActive(false);
        MyChooneSystem.MyGameObject.SetActive(true);
        MyChooneSystem.Init(Ads.Price, Ads.Car.CalcuteSecondCarPrice(), Ads.Price);
    }

    void OnChooneOk(int askedPrice)
    {
        MyChooneSystem.MyGameObject.SetActive(false);
        Ads.Price = askedPrice;
        Ads.AddMessage(TelegramMessage.MessageType.Green, PriceText(DataBase.Instance.PlayerBargainMessage, askedPrice), 0);
        PlayerInformation.Instance.RandomTime(true);
        CloseOkButton.MyGameObject.SetActive(true);
        ShowMessages();
    }

    /// <summary>
    /// exit: close the chat and go on to the game over; otherwise only the phone hides, for the
    /// signature.
    /// </summary>
    public void HidePhone(bool exit)
    {
        PhoneObj.SetActive(false);
        if (exit)
            Exit();
    }

    void Sell()
    {
        MainManager.Instance.Coin += Ads.Price;
        PlayerInformation.Instance.Adveritised = false;
        PlayerInformation.Instance.RemoveCar(Ads.CarName);
        MySignature.MyGameObject.SetActive(false);
        Exit();
    }

    void Exit()
    {
        MyGameObject.SetActive(false);
        if (OnExit != null)
            OnExit();
    }

    void ShowMessages()
    {
        for (int i = 0; i < _messages.Count; i++)
        {
            Destroy(_messages[i].gameObject);
        }
        _messages.Clear();

        for (int i = 0; i < Ads.MessageData.Count; i++)
        {
            TelegramMessage message = Instantiate(MessagePrefab);
            message.MyRect.parent = MessagesParent;
            message.MyRect.localScale = new Vector3(1, 1, 1);
            message.Set(Ads.MessageData[i]);
            _messages.Add(message);
        }
    }

    string Pick(string[] messages)
    {
        return messages[UnityEngine.Random.Range(0, messages.Length)];
    }

    string PriceText(string[] messages, int price)
    {
        return Pick(messages).Replace("*", price.GetStringWithComma());
    }
}
