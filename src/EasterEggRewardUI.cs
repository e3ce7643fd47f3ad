/*
 * Drives one egg card on the easter-egg reward screen. EasterEggRewardUIBase places the card with
 * Active, and OnClick hands a click back to that base. The base then calls Show with the gift
 * drawn for this card. Show fills the image and label from the gift type and starts a one-time
 * animation. Update runs that animation over half a second, sliding the card to anchored position
 * zero and growing it threefold before enabling its Animator.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class EasterEggRewardUI : MonoBehaviour
{
    public Image ItemImage;
    public Text ItemText;
    /// <summary>
    /// Gift last passed to Show; the base reads it later to label its confirm button and to grant
    /// the reward.
    /// </summary>
    public CoreManager.EasterGift MyGift;
    public EasterEggRewardUIBase baseA;
    public Button MyButton;
    public Animator MyAnimator;
    public RectTransform MyRectTransform;
    /// <summary>
    /// Length in seconds of the move-and-grow animation; t is divided by it, so t of 0.25 gives
    /// progress 0.5.
    /// </summary>
    const float DURATION = 0.5f;
    float t = 0;
    /// <summary>
    /// True while Update animates; Show sets it once and it is cleared when the scale's x reaches
    /// 3.
    /// </summary>
    bool _lerp;
    /// <summary>
    /// Anchored position captured when the animation starts and used as the start point of the
    /// position Lerp.
    /// </summary>
    Vector2 pos;
    public Sprite CoinSprite;
    public string CoinText;
    /// <summary>
    /// Indexed by the gift's repair-consumable enum value and parallel to TextRepairConsumer, so
    /// both need an entry for every value that can be gifted.
    /// </summary>
    public Sprite[] RepairConsumerSprite;
    public string[] TextRepairConsumer;
    public Sprite NothingSprite;
    public string NothingText;

    /// <summary>
    /// Called by the base right after instantiation. It records the owner, suffixes the object name
    /// with x so cards can be told apart in logs, reparents the card under parent and places it at
    /// (x, 0). Setting localScale after reparenting resets any scale change that the parent switch
    /// caused.
    /// </summary>
    public void Active(float x, RectTransform parent, EasterEggRewardUIBase b)
    {
        baseA = b;
        name = name + "-" + x;
        MyRectTransform.parent = parent;
        Debug.Log(name + " " + parent);
        var pos = MyRectTransform.anchoredPosition;
        pos.x = x;
        pos.y = 0;
        MyRectTransform.anchoredPosition = pos;
        MyRectTransform.localScale= new Vector3(1,1,1);

    }

    /// <summary>
    /// Forwarded to the base, which ignores it while another egg is being shown.
    /// </summary>
    public void OnClick()
    {
        baseA.ShowEgg(this);
    }

    public void Show(CoreManager.EasterGift eg)
    {
        MyGift = eg;
        // Picks sprite and label by gift type; a type that is not listed leaves both unchanged.
        switch (eg.Type)
        {
            case CoreManager.GiftBase.Coin:
                ItemImage.sprite = CoinSprite;
                ItemText.text = CoinText + " " + eg.Value;
                break;
            case CoreManager.GiftBase.RepairConsmer:
                ItemImage.sprite = RepairConsumerSprite[(int) eg.RepairConsumables];
                ItemText.text = TextRepairConsumer[(int) eg.RepairConsumables];
                break;
            case CoreManager.GiftBase.Decoration:
                // Each decoration case shows the item at index Current + NumberOfEasterEggGift + 1
                // of its list; with Current 2 and a gift count of 0 that is element 3. The same
                // pattern repeats for every decoration kind.
                switch (eg.DecorationGifted)
                {
                    case DataBase.DecorationsType.ChairCover:
                        ItemImage.sprite=DataBase.Instance.DChairCover[DataBase.Instance.CurrentDChairCover+DataBase.Instance.NumberOfEasterEggGiftDChairCover+1].DefultSprite;
                        ItemText.text=DataBase.Instance.DChairCover[DataBase.Instance.CurrentDChairCover+DataBase.Instance.NumberOfEasterEggGiftDChairCover+1].FarsiName;
                        break;
                    case DataBase.DecorationsType.Radio:
                        ItemImage.sprite=DataBase.Instance.DRadio[DataBase.Instance.CurrentDRadio+DataBase.Instance.NumberOfEasterEggGiftDRadio+1].DefultSprite;
                        ItemText.text=DataBase.Instance.DRadio[DataBase.Instance.CurrentDRadio+DataBase.Instance.NumberOfEasterEggGiftDRadio+1].FarsiName;
                        break;
                    case DataBase.DecorationsType.Bogir:
                        ItemImage.sprite=DataBase.Instance.DBogir[DataBase.Instance.CurrentDBogir+DataBase.Instance.NumberOfEasterEggGiftDBogir+1].DefultSprite;
                        ItemText.text=DataBase.Instance.DBogir[DataBase.Instance.CurrentDBogir+DataBase.Instance.NumberOfEasterEggGiftDBogir+1].FarsiName;
                        break;
                    case DataBase.DecorationsType.Mirror:
                        ItemImage.sprite=DataBase.Instance.DMirror[DataBase.Instance.CurrentDMirror+DataBase.Instance.NumberOfEasterEggGiftDMirror+1].DefultSprite;
                        ItemText.text=DataBase.Instance.DMirror[DataBase.Instance.CurrentDMirror+DataBase.Instance.NumberOfEasterEggGiftDMirror+1].FarsiName;
                        break;
                    case DataBase.DecorationsType.Farmon:
                        ItemImage.sprite=DataBase.Instance.DFarmon[DataBase.Instance.CurrentDDFarmon+DataBase.Instance.NumberOfEasterEggGiftDFarmon+1].DefultSprite;
                        ItemText.text=DataBase.Instance.DFarmon[DataBase.Instance.CurrentDDFarmon+DataBase.Instance.NumberOfEasterEggGiftDFarmon+1].FarsiName;
                        break;
                        
                }
                break;
            case CoreManager.GiftBase.Nothing:
                ItemImage.sprite = NothingSprite;
                ItemText.text = NothingText;
                break;
        }

        // Only the first Show starts the animation: the button is disabled so the card can't be
        // clicked again, and the start position is saved.
        if (!_lerp)
        {
            MyButton.enabled = false;
            _lerp = true;
            pos= MyRectTransform.anchoredPosition;
        }
    }

    void Update()
    {
        if (_lerp)
        {
            // t accumulates across frames, and the progress passes through the CubicInOut ease
            // before it drives both the position and the scale interpolation.
            t += Time.deltaTime;
            var value = t / DURATION;
            value = MathHelper.GetEaseFlow(value, NemoEaseMode.CubicInOut);
            var scale = MyRectTransform.anchoredPosition;
            // Vector2.Lerp and Vector3.Lerp clamp progress to 0..1, so once the eased progress
            // reaches 1 the card sits at anchored zero with scale 3.
            scale = Vector2.Lerp(pos, Vector2.zero, value);
            MyRectTransform.anchoredPosition = scale;

            var f = MyRectTransform.localScale;
            f = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(3, 3, 3), value);
            MyRectTransform.localScale = f;
            
            
            // Exact comparison: the animation ends, and the Animator is switched on, only when the
            // interpolated x equals 3.
            if (MyRectTransform.localScale.x==3)
            {
                _lerp = false;
                MyAnimator.enabled = true;

            }
        }
    }
}
