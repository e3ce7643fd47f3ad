/*
 * Runs the easter-egg reward screen. Active spawns one card per entry in
 * CoreManager.Instance.EasterEggNumber and shows the panel. ShowEgg opens one card at a time with
 * a gift drawn from CoreManager, EndAnimation reveals the confirm button, and OnCorrectClick
 * grants the gift, hides that card and allows the next pick. EggShowCurrent is the lock these
 * steps share, and _corrected counts confirmed eggs until all are done, when the panel closes and
 * CoreManager's game-over step runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EasterEggRewardUIBase : MonoBehaviour
{
    public enum State
    {
        none,
        EggShow
    };

    /// <summary>
    /// Set to EggShow while a card is open; ShowEgg refuses clicks until OnCorrectClick puts it
    /// back to none.
    /// </summary>
    public State EggShowCurrent = State.none;
    public GameObject MyGameObject;
    public RectTransform ParentOfEggs;
    public int NumberOfEggs;
    public float DistanceAnyEgg = 10;
    public EasterEggRewardUI Prefab;
    public EasterEggRewardUI CurrentEgg;
    /// <summary>
    /// Horizontal slot positions by egg index; the list must hold at least NumberOfEggs entries, or
    /// Active indexes past its end.
    /// </summary>
    public List<float> Poses;
    public List<EasterEggRewardUI> MyEggs;

    public GameObject CorrectButtonObj;
    public Transform CorrectButtonObjTransform;
    public Text CorrectTextButton;

    void OnEnable()
    {
    }

    /// <summary>
    /// Number of eggs whose reward has been confirmed; it is compared with NumberOfEggs to end the
    /// screen.
    /// </summary>
    int _corrected;

    public void Active()
    {
        EggShowCurrent = State.none;
        NumberOfEggs = CoreManager.Instance.EasterEggNumber.Count;


        // An even count places the cards at Poses as given. An odd count shifts every position by
        // Poses[0], so slots 10, 30, 50 become 0, 20, 40 and the first card sits at zero.
        if (NumberOfEggs % 2 == 0)
        {
            for (int i = 0; i < NumberOfEggs; i++)
            {
                var eg = Instantiate(Prefab);
                eg.Active(Poses[i], ParentOfEggs, this);
                MyEggs.Add(eg);
            }
        }
        else
        {
            for (int i = 0; i < NumberOfEggs; i++)
            {
                var eg = Instantiate(Prefab);
                eg.Active(Poses[i] - Poses[0], ParentOfEggs, this);
                MyEggs.Add(eg);
            }
        }

        MyGameObject.SetActive(true);
    }

    public void ShowEgg(EasterEggRewardUI egg)
    {
        if (EggShowCurrent != State.none)
        {
            return;

        }

        // Only a card spawned by Active is accepted; an unknown card leaves ind at -1 and nothing
        // happens.
        int ind = -1;
        for (int i = 0; i < MyEggs.Count; i++)
        {
            if (MyEggs[i] == egg)
            {
                ind = i;

                break;
            }
        }

        if (ind != -1)
        {
            EggShowCurrent = State.EggShow;
            CurrentEgg = egg;
            // Raises the card in draw order, then puts the confirm button after it so the button
            // renders above the card.
            egg.MyRectTransform.SetSiblingIndex(7);
            CorrectButtonObjTransform.SetAsLastSibling();
            // The gift is drawn here, at click time, not when the cards are spawned.
            egg.Show(CoreManager.Instance.GetEasterGift());
        }
    }

    /// <summary>
    /// Shows the confirm button with one label for any real gift and another for Nothing; it reads
    /// CurrentEgg, so it must come after ShowEgg.
    /// </summary>
    public void EndAnimation()
    {
        Debug.Log("end2");
        CorrectButtonObj.SetActive(true);

        if (CurrentEgg.MyGift.Type != CoreManager.GiftBase.Nothing)
        {
            CorrectTextButton.text = "ﺖﻓﺎﯾﺭﺩ";
        }
        else
        {
            CorrectTextButton.text = "ﻩﺭﺍﺪﻧ ﻝﺎﻜﺷﺍ";
        }
    }

    public void OnCorrectClick()
    {
        // Applies the gift. Coins are added to the balance, and a repair consumable count goes up
        // by one. A decoration marks the next item in its list (Current + 1) as purchased and
        // advances Current. Nothing grants nothing.
        switch (CurrentEgg.MyGift.Type)
        {
            case CoreManager.GiftBase.Coin:
                MainManager.Instance.Coin += CurrentEgg.MyGift.Value;
                break;
            case CoreManager.GiftBase.RepairConsmer:
                PlayerInformation.Instance.SetEasterEggConsumbaleNumber(CurrentEgg.MyGift.RepairConsumables, 1);
                break;
            case CoreManager.GiftBase.Decoration:
                var dcs = DataBase.Instance.GetDecorationClass(CurrentEgg.MyGift.DecorationGifted);
                switch (CurrentEgg.MyGift.DecorationGifted)
                {
                    case DataBase.DecorationsType.ChairCover:
                        dcs[DataBase.Instance.CurrentDChairCover + 1].Purchased = true;
                        DataBase.Instance.CurrentDChairCover++;
                        break;
                    case DataBase.DecorationsType.Radio:
                        dcs[DataBase.Instance.CurrentDRadio + 1].Purchased = true;
                        DataBase.Instance.CurrentDRadio++;
                        break;
                    case DataBase.DecorationsType.Bogir:
                        dcs[DataBase.Instance.CurrentDBogir + 1].Purchased = true;
                        DataBase.Instance.CurrentDBogir++;
                        break;
                    case DataBase.DecorationsType.Mirror:
                        dcs[DataBase.Instance.CurrentDMirror + 1].Purchased = true;
                        DataBase.Instance.CurrentDMirror++;

                        break;
                    case DataBase.DecorationsType.Farmon:
                        dcs[DataBase.Instance.CurrentDDFarmon + 1].Purchased = true;
                        DataBase.Instance.CurrentDDFarmon++;
                        break;

                }

                break;
            case CoreManager.GiftBase.Nothing:
                break;
        }

        // Hiding the card and returning to none lets the player pick another egg; after the last
        // one the panel closes and the game-over step follows.
        _corrected++;
        CurrentEgg.gameObject.SetActive(false);
        CorrectButtonObj.SetActive(false);
        EggShowCurrent = State.none;

        if (_corrected == NumberOfEggs)
        {
            Deactive();
            CoreManager.Instance.GoGameOverStaff();
        }
    }

    public void Deactive()
    {
        MyGameObject.SetActive(false);

    }
}
