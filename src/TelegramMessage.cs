/*
 * One bubble of the telegram chat with a buyer: the player's messages in the green bubble, the
 * buyer's in the white one, or a sticker from DataBase.TelegramSticker.
 */
using UnityEngine;
using UnityEngine.UI;

public class TelegramMessage : MonoBehaviour
{
    public enum MessageType
    {
        Green,
        Sticker,
        White
    }

    public RectTransform MyRect;
    public GameObject GreenObj, WhiteObj, StickerObj;
    public Text GreenText, WhiteText;
    public Image StickerImage;

    public void Set(PlayerInformation.TelegramMessageData data)
    {
        GreenObj.SetActive(data.Type == MessageType.Green);
        WhiteObj.SetActive(data.Type == MessageType.White);
        StickerObj.SetActive(data.Type == MessageType.Sticker);

        switch (data.Type)
        {
            case MessageType.Green:
                GreenText.text = RTLService.RTL.GetText(data.Message, RTLService.RTL.NumberFormat.PersianIndic);
                break;
            case MessageType.White:
                WhiteText.text = RTLService.RTL.GetText(data.Message, RTLService.RTL.NumberFormat.PersianIndic);
                break;
            case MessageType.Sticker:
                StickerImage.sprite = DataBase.Instance.TelegramSticker[data.StickerNumber];
                break;
        }
    }
}
