/*
 * Shows one modal message at a time through myWindow and acts on the player's answer when the
 * window reports a button press. ShowSubDialog records the requested type in CurrentSubDialog and
 * shows that type's fixed text. The static SubDialogWindow.OnSubDialogButtonClickedEvent handler
 * then switches on the same CurrentSubDialog to choose the response and hides the window.
 * CurrentSubDialog is therefore the only link between showing and answering, so a second
 * ShowSubDialog call before the answer redirects that answer to the newer type. Instance is set in
 * Awake, and the window subscription lives from Start until OnDestroy.
 */
using System;
using UnityEngine;

public class SubDialogSystem : MonoBehaviour
{

    #region Event

    /// <summary>
    /// Raised with 0 for both advertise types and 1 for RemoveAdvetise, together with the answer,
    /// so subscribers tell the two cases apart by the int.
    /// </summary>
    public event Action<int, bool> OnSubDialogClick;

    /// <summary>
    /// Raised only for BuyQuestSlutQuestion, with MainManager.Instance.CurrentSkipQuest as the int,
    /// after the window has already been hidden.
    /// </summary>
    public event Action<int, bool> OnEndQuestQuestion;

    #endregion

    /// <summary>
    /// this script is singleton Pattern
    /// </summary>

    #region Singleton Pattern

    /// <summary>
    /// refrence of singleton Pattern
    /// </summary>
    private static SubDialogSystem _refrence = null;

    /// <summary>
    /// Singleton pattern
    /// </summary>
    public static SubDialogSystem Instance
    {
        get
        {
            // Returns whichever instance last ran Awake, or null if none has woken yet.
            return _refrence;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Every Awake overwrites the field, so a later instance replaces an earlier one without
        // any check.
        _refrence = this;
    }

    /// <summary>
    /// OnDisable
    /// </summary>
    void OnDisable()
    {
        // Destroys the component held in _refrence, which is the last instance to run Awake and
        // not necessarily the one being disabled.
        Destroy(_refrence);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Have reference to window main and control it
    /// </summary>
    public SubDialogWindow myWindow;

    /// <summary>
    /// Which sub dialog is showing ?
    /// </summary>
    public SubDialogTypes CurrentSubDialog;

    /// <summary>
    /// Postive catch of generic quesiton
    /// </summary>
    Action<bool> positiveCatch;

    #endregion

    #region Methods

    void Start()
    {
        // The event is static, so a click on any SubDialogWindow reaches this handler, which reads
        // the shared CurrentSubDialog.
        SubDialogWindow.OnSubDialogButtonClickedEvent += SubDialogWindow_OnSubDialogButtonClickedEvent;
    }

    void OnDestroy()
    {
        // Removing the handler is needed because a static event would otherwise keep calling this
        // component after it is destroyed.
        SubDialogWindow.OnSubDialogButtonClickedEvent -= SubDialogWindow_OnSubDialogButtonClickedEvent;
    }

    /// <summary>
    /// event for submission of Sub dialog events and fire event for other class
    /// </summary>
    /// <param Positive="positive"></param>
    private void SubDialogWindow_OnSubDialogButtonClickedEvent(bool positive)
    {
        // The handler receives only the bool, so the dialog it answers is whatever ShowSubDialog
        // last stored in CurrentSubDialog; notice types with no case fall through to default and
        // are only hidden.
        switch (CurrentSubDialog)
        {
            case SubDialogTypes.Exit:
                // Quits only on a positive answer, but Hide runs either way; this matters where
                // Application.Quit is ignored, for example in the editor.
                if (positive)
                    Application.Quit();
                myWindow.Hide();
                break;
            case SubDialogTypes.NotEnoughCoin:
                if (positive)
                {
                    // A positive answer opens the coin store directly on its ShopCoin state.
                    CoinSystem.Instance.ShowStore(CoinStore.CoinStoreState.ShopCoin);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.GoToAdvertise:
            case SubDialogTypes.GoToAdvertiseWithDeleteAnother:
                // The null check prevents a NullReferenceException when nothing has subscribed to
                // the event.
                if (OnSubDialogClick != null)
                    OnSubDialogClick(0, positive);
                myWindow.Hide();
                break;
            case SubDialogTypes.RemoveAdvetise:
                if (OnSubDialogClick != null)
                    OnSubDialogClick(1, positive);
                myWindow.Hide();
                break;
            case SubDialogTypes.BuyQuestSlutQuestion:
                // The window is closed before subscribers run, so any work they start happens with
                // this dialog already hidden.
                myWindow.Hide();
                if (OnEndQuestQuestion != null)
                    OnEndQuestQuestion(MainManager.Instance.CurrentSkipQuest, positive);
                break;
            case SubDialogTypes.WantToReapirBody:
                if (positive)
                {
                    // A positive answer accepts the repair and a negative one closes the repair
                    // system; one of the two always runs before Hide.
                    RepairBodySystem.Instance.Accept();
                }
                else
                {
                    RepairBodySystem.Instance.Close();
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.AvialbeMissionUpdatGame:
                if (positive)
                {
                    // A positive answer opens the game link stored in NecessaryInfo.
                    Application.OpenURL(NecessaryInfo.Instance.CafeBazaarGameLink);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.SuccesfullInstallingAdsForCoin:
                // The gift is credited whatever button was pressed, because this notice is shown
                // without a question. For example, 100 coins with an InstalledAdsGift of 50 become
                // 150.
                MainManager.Instance.Coin += NecessaryInfo.Instance.InstalledAdsGift;
                myWindow.Hide();
                break;
            case SubDialogTypes.SuccesfullWatchingAdsForCoin:
                // Uses the same pattern as the install gift, but with WatchAdsGift as the amount.
                MainManager.Instance.Coin += NecessaryInfo.Instance.WatchAdsGift;
                myWindow.Hide();
                break;
            case SubDialogTypes.ExitStore:
                // Only a positive answer closes the store scene; a negative one just hides the
                // dialog.
                if (positive) StoreScene.Instance.OnCloseClick();
                myWindow.Hide();
                break;
            case SubDialogTypes.WantToExitGamePlayToMenu:
                if (positive)
                {
                    // The time scale is reset to 1 before the load, so the loaded scene runs at
                    // normal speed whatever scale gameplay left behind.
                    Time.timeScale = 1;
                    SceneLoader.Instance.Load(Scenes.Menu);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.WantToExitGamePlayToStore:
                if (positive)
                {
                    // Uses the same reset-then-load pattern as the menu exit, with Store as the
                    // target scene.
                    Time.timeScale = 1;
                    SceneLoader.Instance.Load(Scenes.Store);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.OpenRateCafeBazzar:
                if (positive) MainManager.Instance.OpenRateWindow();
                myWindow.Hide();
                break;
            case SubDialogTypes.GameUpdate:
                if (positive) Application.OpenURL(NecessaryInfo.Instance.CafeBazaarGameLink);
                myWindow.Hide();
                break;
            case SubDialogTypes.WantResetGame:
                if (positive)
                {
                    Time.timeScale = 1;
                    // Resetting the game reloads the Map scene after setting the time scale back
                    // to 1.
                    SceneLoader.Instance.Load(Scenes.Map);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.WantGoTutorial:
                myWindow.Hide();
                if (positive)
                {
                    // The window is hidden before the tutorial starts, so the tutorial begins with
                    // no dialog on screen.
                    CoreManager.Instance.StartTutorial();
                }
                break;
            case SubDialogTypes.WantExitTutorial:
                // Unlike the other exit cases, the time scale is reset even when the answer is
                // negative.
                Time.timeScale = 1;
                myWindow.Hide();
                if (positive)
                {
                    // IsCounting is set before the Map scene load begins.
                    QuestManager.Instance.IsCounting = true;
                    SceneLoader.Instance.Load(Scenes.Map);
                }
                break;
            case SubDialogTypes.CustomMessage:
                // Calls the callback stored by the last CustomMessage show. It is not cleared
                // afterward, so it stays until the next CustomMessage call replaces it, possibly
                // with null.
                if (positiveCatch != null)
                {
                    positiveCatch(positive);
                }
                myWindow.Hide();
                break;
            case SubDialogTypes.WantSeeVidoeAdAndGetCoin:
                myWindow.Hide();
                if (positive)
                {
                    // A positive answer starts the video ad through the coin store's own click
                    // handler.
                    CoinSystem.Instance.MyCoinStore.OnVideoAdClick();
                }
                break;
            case SubDialogTypes.LeagueWinnig:
                // Credits Rewards[0] regardless of the answer; this is the same element the
                // LeagueWinnig message displays.
                MainManager.Instance.EarnCoin(LeagueRewards.Instance.Rewards[0]);
                myWindow.Hide();
                break;
            default:
                // Notice-only types land here and are simply closed.
                myWindow.Hide();
                break;
        }
    }

    /// <summary>
    /// Show SubDialog with message you want
    /// </summary>
    /// <param SubDialog Type="type"></param>
    /// <param Content="message"></param>
    /// <param second message optional="message2"></param>
    public void ShowSubDialog(SubDialogTypes type, string message = "", string message2 = "", Action<bool> positive = null)
    {
        // The type is stored before the switch, so a type with no case below still changes
        // CurrentSubDialog even though nothing is shown.
        CurrentSubDialog = type;
        switch (type)
        {
            case SubDialogTypes.Exit:
                // The third argument is true for confirm-style types such as Exit and false for
                // notices such as NoInternetConnection.
                myWindow.Show("آیا می خواهید خارج شوید؟", string.Empty, true);
                break;
            case SubDialogTypes.NotEnoughCoin:
                myWindow.Show("سکه کافی ندارید.", "آیا می خواهید بخرید؟", true);
                break;
            case SubDialogTypes.GoToAdvertise:
                myWindow.Show("آیا قصد دارید به ازای نمایش تبلیغ وارد این بخش شوید؟", string.Empty, true);
                break;
            case SubDialogTypes.GoToAdvertiseWithDeleteAnother:
                myWindow.Show("در آن طقه ای که فعلا نمایش تبلیغ دارید نمیتونید نمایشگاه رفتن و تبلیغ خودتون را حذف کنید", " می خواهید فعلی تبلیغ را حذف و وارد این بخش شوید؟", true);
                break;
            case SubDialogTypes.RemoveAdvetise:
                myWindow.Show("آیا می خواهید تبلیغ را از نمایشگاه برای همیشه حذف کنید؟", string.Empty, true);
                break;
            case SubDialogTypes.FreeCoinGiftTaghalob:
                myWindow.Show("مبلغ واریز شده  در حساب شما به سکه تبدیل شد.", string.Empty, false);
                break;
            case SubDialogTypes.FreeCoinGiftTaked:
                myWindow.Show("قبلا گرفتید و دیگه گرفت", string.Empty, false);
                break;
            case SubDialogTypes.FreeCoinGiftTaking:
                myWindow.Show("در حال گرفتن جایزت رو انتظار بکش", string.Empty, false);
                break;
            case SubDialogTypes.NoInternetConnection:
                myWindow.Show("اینترنتتتو چک کن", string.Empty, false);
                break;
            case SubDialogTypes.SabteNamCarSuccesful:
                // The countdown is computed for index PlayerCar.Count - 1, the most recently added
                // car, and formatted in Farsi by Tools before the suffix text is appended.
                myWindow.Show("ثبت نام با موفقیت انجام شد.", "برگزاری مسابقه در زمان " +
                    Tools.Instance.TimeToStringFarsi(PlayerInformation.Instance.TimeToSabtenamCar(PlayerInformation.Instance.PlayerCar.Count - 1, false), false)+"دیگر"
                    , false);
                break;
            case SubDialogTypes.ServerFriendFullFriend:
                myWindow.Show("شما همه ی دوستانتو دعوت کرده اید", string.Empty, false);
                break;
            case SubDialogTypes.ServerMineFully:
                myWindow.Show(
                    string.Format("شما بیش از تا {0} نفر را اضافه کرده اید", UserManager.Instance.MaxPhoneNumber),
                    string.Empty, false);
                break;
            case SubDialogTypes.ServerNoResponse:
                myWindow.Show("بعدا بعدا انشاالله تا روز تولدت", string.Empty, false);
                break;
            case SubDialogTypes.ServerNumberNotFind:
                myWindow.Show("شماره پیدا نشد", string.Empty, false);
                break;
            case SubDialogTypes.ServerSuccesfull:
                // The second line reports the remaining uses from UserManager.NumberCanUse at the
                // moment the dialog is shown.
                myWindow.Show("با موفقیت اضافه شد", string.Format("می تواند تا {0} بتن دیگر استفاده کند", UserManager.Instance.NumberCanUse()), false);
                break;
            case SubDialogTypes.ServerThisNumberUsed:
                myWindow.Show("بدمصب این دوست شما رو قبلا گرفته هست", string.Empty, false);
                break;
            case SubDialogTypes.ServerYourNumberInput:
                myWindow.Show("ده شماره ای که تو وارد کردی این هم :)", string.Empty, false);
                break;
            case SubDialogTypes.ServerNoAvailbeNumber:
                myWindow.Show("این شماره قابل استفاده نیست ولی خود نیز", string.Empty, false);
                break;
            case SubDialogTypes.CafeSuccesfullBuying:
                myWindow.Show("با موفقیت خریداری شد", string.Empty, false);
                break;
            case SubDialogTypes.CafeFailBuying:
                myWindow.Show("با مشکل پرداخت مواجه شد", string.Empty, false);
                break;
            case SubDialogTypes.BuyQuestSlutQuestion:
                // Shows the skip price from NecessaryInfo.QuestSkipCoinValue formatted by
                // MathHelper; this handler deducts no coins itself, only OnEndQuestQuestion
                // subscribers are told the answer.
                myWindow.Show("آیا می خواهید این مرحله را با " + MathHelper.GetStringWithComma(NecessaryInfo.Instance.QuestSkipCoinValue) + " بخرید؟", string.Empty, true);
                break;
            case SubDialogTypes.WantToReapirBody:
                // Embeds the repair price of RepairBodySystem's current car, so that car must be
                // set before this type is shown.
                myWindow.Show("گفتند " + RepairBodySystem.Instance.CurrentCar.RepairBodyPrice() + " حدود ۳۰ کیلومتر دیگه صافکاریت میشکه می لرزه..." + "چند سال صبر میکنی برا این خودرو؟", "می خواهید انجام بشه؟", true);
                break;
            case SubDialogTypes.AvialbeMissionUpdatGame:
                myWindow.Show("برای بایگانی پروفایل بازی جدید باید ابتدا کافه بازار را بروزرسانی کنید", "آیا می خواهید به لینک بروزرسانی هدایت شید؟", true);
                break;
            case SubDialogTypes.SuccesfullInstallingAdsForCoin:
                myWindow.Show("با موفقیت دریافت گردید", string.Empty, false);
                break;
            case SubDialogTypes.SuccesfullWatchingAdsForCoin:
                myWindow.Show("با موفقیت دریافت گردید", string.Empty, false);
                break;
            case SubDialogTypes.SuccesfullWatchingAdsForConsumable:
                myWindow.Show("تمام کیت های شما بازیابی شد", string.Empty, false);
                break;
            case SubDialogTypes.AdsCancelledByUser:
                myWindow.Show("برا همین بهت یه چی دادم که وقت تلف نکنی", string.Empty, false);
                break;
            case SubDialogTypes.AdsFailed:
                myWindow.Show("مشکلی پیش اومد", " با بچه های دیگه شانس تو رو امتحان کنید", false);
                break;
            case SubDialogTypes.WantToExitGamePlayToStore:
                myWindow.Show("بازی در حال جریان است.", "آیا می خواهید از بازی خارج شوید؟", true);
                break;
            case SubDialogTypes.WantToExitGamePlayToMenu:
                myWindow.Show("بازی در حال جریان است.", "آیا می خواهید از بازی خارج شوید؟", true);
                break;
            case SubDialogTypes.ExitStore:
                myWindow.Show("آیا میخواهید از فروشگاه خروج کنید؟", string.Empty, true);
                break;
            case SubDialogTypes.SuccesfullWatchForTryAgin:
                myWindow.Show("از منتظر تلف کردن زمان نباشید. به باشگاه بروید", "تا مسابقه بعدی برنده شوید", false);
                break;
            case SubDialogTypes.OpenRateCafeBazzar:
                myWindow.Show("تمایل به ارزیابی در کافه بازار دارید؟", string.Empty, true);
                break;
            case SubDialogTypes.GameUpdate:
                myWindow.Show("ورژن جدید در کافه بازار منتشر شده", "برای بروزرسانی دانلود میکنید؟", true);
                break;
            case SubDialogTypes.WantResetGame:
                myWindow.Show("بازی در حال جریان است.", "آیا می خواهید بازی را از ابتدا آغاز کنید؟", true);
                break;
            case SubDialogTypes.WantGoTutorial:
                myWindow.Show("آیا می خواهید آموزش دیده شود؟", string.Empty, true);
                break;
            case SubDialogTypes.WantExitTutorial:
                myWindow.Show("آیا می خواهید از آموزش خارج شوید؟", string.Empty, true);
                break;
            case SubDialogTypes.DailyRewardCoin:
                myWindow.Show("به لیست عیدی شما افزوده شد.", string.Empty, false);
                break;
            case SubDialogTypes.EasterEggConsumables:
                myWindow.Show("نمایشگاه با جایزه شما تمیز شد.", string.Empty, false);
                break;
            case SubDialogTypes.NoVideoAdAvailbe:
                myWindow.Show("در حال حاضر ترافیک بالای است.", "لطفا در چند دقیقه بعد مجدداً امتحان کنید.", false);
                break;
            case SubDialogTypes.WantSeeVidoeAdAndGetCoin:
                myWindow.Show("آیا می خواهید با تماشای این تبلیغ سکه بگیرید؟", string.Empty, true);
                break;
            case SubDialogTypes.LeagueWinnig:
                // Displays Rewards[0], the same amount the handler credits when this dialog is
                // answered.
                myWindow.Show("تبریك!", "در رنکینگ شما اول شدید. " + LeagueRewards.Instance.Rewards[0] + " جایزه ی شما یک ماشین است", false);
                break;
            case SubDialogTypes.LeagueRewardCarNotEnoughStar:
                myWindow.Show("ستاره کافی ندارید.", "با ثبت نام در هر مسابقه یک ستاره بیاورید تا بتوانید جایزه بگیرید.", false);
                break;
            case SubDialogTypes.CustomMessage:
                // Only CustomMessage keeps the callback and uses message and message2; every other
                // type ignores those three arguments.
                positiveCatch = positive;
                myWindow.Show(message, message2, false);
                break;
            default:
                // An unlisted type shows nothing, leaving the window in whatever state it already
                // had.
                break;
        }
    }
    #endregion
}
