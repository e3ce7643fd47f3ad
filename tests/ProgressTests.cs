// Progress and rewards: quests and titles, daily rewards, milestones and gifts, the league, the story.
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using SytaVel;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    // A second launch: the first one made the account, this one logs in and initialises the leagues.
    static void StartOnline()
    {
        // The first launch creates the account, and the restart logs in with it.
        Game.Start();
        Game.Restart();
        Game.RunUntil(() => UserManager.Instance.LeagueSystemInit);
    }

    // Writes user data on the PlayFab stand-in as the logged-in player, the way the game's calls do.
    static void WriteUserData(Dictionary<string, string> data)
    {
        bool done = false;
        // Both the success and the error callback set done, so the wait ends whatever the reply.
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data }, r => done = true, e => done = true);
        Game.RunUntil(() => done);
    }

    // Other players' games registering for this league on the same server: each logs in, writes its info and score
    // and joins a group, as League.SubmitScore does. The game's own login comes back at the next launch.
    static void RegisterRivals(params int[] scores)
    {
        LeagueSystem league = LeagueSystem.Instance;
        // These are the same current-week key names that the game uses, so the rivals land where
        // the player's league reads.
        string info = league.GetCurrentMathInfoName(), score = league.GetCurrentScoreWeekName();
        for (int i = 0; i < scores.Length; i++)
        {
            bool done = false;
            // Rivals are named by their position, so the first is RivalA and the seventh is
            // RivalG.
            string name = "Rival" + (char)('A' + i), value = scores[i].ToString();
            // The calls chain: login, then the data write under that login, then the join call.
            // Only the join's reply sets done.
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = name, CreateAccount = true }, r =>
            {
                // The info is built as JSON text: this week's number, one trophy, and the rival as
                // the only player with its name.
                string json = "{\"Week\":" + league.GetNumberOfWeek(DateTime.Now) + ",\"Trophy\":1,\"Players\":[\"" + r.PlayFabId + "\"],\"Names\":[\"" + name + "\"]}";
                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { [info] = json, [score] = value } }, u =>
                    PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "JoinLeagueGroup", FunctionParameter = new { InfoKey = info, GroupMaxSize = league.GroupMaxSize } },
                        e => done = true, null), null);
            }, null);
            // Rivals register one at a time, so they fill groups in the order given.
            Game.RunUntil(() => done);
        }
    }

    [Fact]
    public void LastWeeksWinnerSeesTheEndPageAndTakesTheReward()
    {
        StartOnline();
        LeagueSystem league = LeagueSystem.Instance;
        DateTime now = DateTime.Now;
        WriteUserData(new Dictionary<string, string>
        {
            [league.GetLastMathInfoName()] = "{\"Week\":" + (league.GetNumberOfWeek(now) - 1) + ",\"Trophy\":1,\"LastAwardWeek\":-1,\"Players\":[\""
                + UserManager.Instance.MyUsers.PlayfabId + "\"],\"Names\":[\"Ali\"]}",
            [league.GetLastScoreWeekName()] = "120",
        });
        // The restart makes the game read last week's league and open its end page.
        Game.Restart();
        MenuScene menu = MenuScene.Instance;
        Game.RunUntil(() => menu.MyLeagueEndPageUi.MyGameObject.activeSelf);
        Game.RunUntil(() => menu.MyLeagueEndPageUi.MyTable.CurrentState == LeagueTableClass.States.Loeaded);
        // As the only player, the local player ranks 1.
        Assert.Equal(1, (int)LeagueSystem.Instance.LastLeague.GetLocalPlayer().Rank);
        int coin = (int)MainManager.Instance.Coin;
        menu.MyLeagueEndPageUi.OnClickOk();
        Assert.True(menu.MyLeagueRewardPageUI.MyGameObject.activeSelf);
        menu.MyLeagueRewardPageUI.GetReward();
        // Rank 1 pays the first reward entry.
        Assert.Equal(coin + LeagueRewards.Instance.Rewards[0], (int)MainManager.Instance.Coin);
        // Taking the reward clears the league-ended flag.
        Assert.False(MainManager.Instance.LeagueEnded);
    }

    [Fact]
    public void RegisteringJoinsAGroupPaysTheEntryCoinAndRanksTheRunsScoreAmongItsPlayers()
    {
        StartOnline();
        LeagueSystem league = LeagueSystem.Instance;
        int week = league.GetNumberOfWeek(DateTime.Now);
        // Two stars from the leagues before (last league's, already awarded).
        WriteUserData(new Dictionary<string, string> { [league.GetLastMathInfoName()] = "{\"Week\":" + (week - 1) + ",\"Trophy\":2,\"LastAwardWeek\":" + (week - 1)
            + ",\"Players\":[\"" + UserManager.Instance.MyUsers.PlayfabId + "\"]}" });
        // Seven others registered: the first five fill a group, the last two are in the next one.
        RegisterRivals(1, 1, 1, 1, 1, 10, 3);
        Game.Restart();
        Game.RunUntil(() => UserManager.Instance.LeagueSystemInit);
        LeagueManager manager = LeagueManager.Instance;
        manager.Active();
        // League registration depends on the real day, so on a waiting day the test stops after
        // the button check.
        if (!LeagueSystem.IsLeagueRunning)
        {
            // A waiting day: no register button.
            Assert.False(manager.RegisterButtonObj.activeSelf);
            return;
        }
        Assert.True(manager.RegisterButtonObj.activeSelf);
        int coin = (int)MainManager.Instance.Coin;
        manager.RegisterToLeague();
        // The wait covers both the registration and the ranking table's load.
        Game.RunUntil(() => LeagueSystem.IsParticipating && manager.CurrentRankingTableClass.CurrentState == LeagueTableClass.States.Loeaded);
        Assert.Equal(coin - LeagueRewards.Instance.EntryCoin, (int)MainManager.Instance.Coin);
        LeagueTableClass table = manager.CurrentRankingTableClass;
        // With a score of 0 the player is third in a group of three, so row index 3 is hidden.
        Assert.True(table.MeMarks[2].activeSelf); // the group of the last two and the player, by score
        Assert.False(table.Rows[3].activeSelf);
        Assert.Equal("RivalF", table.NameTexts[0].text);
        Assert.Equal("RivalG", table.NameTexts[1].text);

        // Three stars now: the reward room's first star gift (three stars) is given, the second (six) is not.
        manager.OnRewardRoomClick();
        LeagueRewardRoom room = manager.MyRewardRoom;
        room.MyButtons[0].OnClick();
        // The first star gift is a car, added as the last of the player's cars.
        Assert.Equal(LeagueRewards.Instance.StarGifts[0].RewardType, PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].MyType);
        Assert.True(LeagueRewards.Instance.StarGifts[0].Taked);
        room.MyButtons[1].OnClick();
        // Six stars are needed for the second gift, so only the not-enough-star dialog opens.
        Assert.Equal(SubDialogTypes.LeagueRewardCarNotEnoughStar, SubDialogSystem.Instance.CurrentSubDialog);
        Assert.False(LeagueRewards.Instance.StarGifts[1].Taked);

        // A run's league value, sent at its end.
        LeagueRewards.Instance.RefreshSpeed();
        // Two frames pass after RefreshSpeed before the value is added.
        Game.Frames(2);
        LeagueRewards.Instance.AddValue(LeagueRewards.Instance.RefreshSpeedType, 7);
        LeagueRewards.Instance.SendScore();
        // The score is sent asynchronously, so the wait is for the server's view of the local
        // player.
        Game.RunUntil(() => LeagueSystem.Instance.CurrentLeague.GetLocalPlayer().Score == 7);
        manager.SetTabs(0);
        // Switching tab 0 and then 1 reloads the ranking table.
        manager.SetTabs(1);
        Game.RunUntil(() => table.CurrentState == LeagueTableClass.States.Loeaded);
        Assert.Equal("7", table.ScoreTexts[1].text);
        // At 7 the player passes RivalG's 3 but stays behind RivalF's 10, so the rank is 2 in row
        // 1.
        Assert.Equal("2", table.RankTexts[1].text);
        Assert.True(table.MeMarks[1].activeSelf);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
    }

    [Fact]
    public void TheEntryCoinIsNeededToRegister()
    {
        StartOnline();
        // One coin short of the entry cost.
        MainManager.Instance.Coin = LeagueRewards.Instance.EntryCoin - 1;
        LeagueManager.Instance.RegisterToLeague();
        Game.Frames(10);
        Assert.Equal(SubDialogTypes.NotEnoughCoin, SubDialogSystem.Instance.CurrentSubDialog);
        // A refused registration leaves the coins untouched.
        Assert.Equal(LeagueRewards.Instance.EntryCoin - 1, (int)MainManager.Instance.Coin);
        Assert.False(LeagueSystem.IsParticipating);
    }

    [Fact]
    public void LeaguesRunSixDaysWaitOneAndTakeTheThreeKeysInTurn()
    {
        Game.Start();
        LeagueSystem league = LeagueSystem.Instance;
        DateTime start = new DateTime(2026, 1, 1);
        // The loop steps forward a day at a time until the day count since the league's origin, in
        // seconds divided by 86400, is a multiple of 7, which is the first day of a league week.
        while (league.GetCurrentTimeInSecond(start) / 86400 % 7 != 0)
            start = start.AddDays(1);
        int week = league.GetCurrentWeek(start);
        // Days 0 to 5 are league days, and day 6 is the waiting day.
        Assert.True(league.IsLeagueDays(start.AddDays(5).AddHours(12)));
        Assert.False(league.IsLeagueDays(start.AddDays(6).AddHours(12)));
        // The waiting day still belongs to the same key.
        Assert.Equal(week, league.GetCurrentWeek(start.AddDays(6).AddHours(23)));
        // Keys rotate through three values, so after 21 days the same key is back.
        Assert.Equal((week + 1) % 3, league.GetCurrentWeek(start.AddDays(7)));
        Assert.Equal(week, league.GetCurrentWeek(start.AddDays(21)));
        Assert.Equal(league.GetNumberOfWeek(start) + 1, league.GetNumberOfWeek(start.AddDays(7)));
        // If week is 2, day 7's key wraps to 0, while these names end in 3, so the names do not
        // follow the key modulo 3.
        Assert.Equal("MatchScore" + (week + 1), league.GetLastScoreWeekName(start.AddDays(7)));
        Assert.Equal("MatchInfo" + (week + 1), league.GetLastMathInfoName(start.AddDays(7)));
    }

    [Fact]
    public void TheStreetMenusDailyGiftGivesCoinsOncePerDay()
    {
        Game.Start();
        SubDialogSystem dialogs = SubDialogSystem.Instance;
        // The gift dialog shows only once its window is active.
        Game.RunUntil(() => dialogs.CurrentSubDialog == SubDialogTypes.CustomMessage && dialogs.myWindow.gameObject.activeSelf);
        int coin = (int)MainManager.Instance.Coin;
        dialogs.myWindow.OnPositiveButtonClick();
        Assert.Equal(coin + Nim_MainMenuManager.Instance.RewardInDay, (int)MainManager.Instance.Coin);
        // The stored value is only a day of year taken from the shifted UTC time, not a full date.
        Assert.Equal(DateTime.UtcNow.AddSeconds(12600).DayOfYear, PlayerPrefs.GetInt("GiftDayLastReward"));

        // The same day again: no gift.
        Game.Restart();
        // One hundred frames is long enough for the dialog to have shown if it were due.
        Game.Frames(100);
        Assert.NotEqual(SubDialogTypes.CustomMessage, SubDialogSystem.Instance.CurrentSubDialog);
    }

    [Fact]
    public void TheDailyGiftPaysEachDayMissed()
    {
        Game.Start();
        // The last gift three days back pays three days' worth.
        PlayerPrefs.SetInt("GiftDayLastReward", DateTime.UtcNow.AddSeconds(12600).DayOfYear - 3);
        PlayerPrefs.Save();
        Game.Restart();
        SubDialogSystem dialogs = SubDialogSystem.Instance;
        Game.RunUntil(() => dialogs.CurrentSubDialog == SubDialogTypes.CustomMessage);
        int coin = (int)MainManager.Instance.Coin;
        dialogs.myWindow.OnPositiveButtonClick();
        Assert.Equal(coin + 3 * Nim_MainMenuManager.Instance.RewardInDay, (int)MainManager.Instance.Coin);

        // The last gift taken on the last day of last year: each day since is paid.
        DateTime today = DateTime.UtcNow.AddSeconds(12600);
        // Moving back by today's day of year lands on last year's final day, which is 365 or 366.
        // On day 10, for example, ten days are paid.
        PlayerPrefs.SetInt("GiftDayLastReward", today.AddDays(-today.DayOfYear).DayOfYear);
        PlayerPrefs.Save();
        Game.Restart();
        dialogs = SubDialogSystem.Instance;
        Game.RunUntil(() => dialogs.CurrentSubDialog == SubDialogTypes.CustomMessage);
        coin = (int)MainManager.Instance.Coin;
        dialogs.myWindow.OnPositiveButtonClick();
        Assert.Equal(coin + today.DayOfYear * Nim_MainMenuManager.Instance.RewardInDay, (int)MainManager.Instance.Coin);
    }

    [Fact]
    public void TheEidSeasonRewardIsCollectedOnceADay()
    {
        Game.Start();
        DateTime today = DateTime.UtcNow.AddSeconds(12600);
        CalendarSystem calendar = CalendarSystem.Instance;
        DailyRewardSystem daily = DailyRewardSystem.Instance;
        // Off season there is no reward.
        daily.Check(state => Assert.Equal(DailyRewardSystem.State.NotAvailble, state));
        Game.Frames(10);
        Assert.Equal(CalendarSystem.EidDay.None, calendar.CurrentDay);

        // The season's dates put on today (as the data of this year's season would).
        calendar.CharshanbeSooriDate = new CalendarSystem.EidDaysDate { Year = today.Year, Month = today.Month, Day = today.Day };
        calendar.lastTime = 0;
        daily.CheckForFirstShow();
        Game.RunUntil(() => daily.CurrentState == DailyRewardSystem.State.FirstDaily);
        Assert.Equal(CalendarSystem.EidDay.CharshanbeSoori, calendar.CurrentDay);
        Assert.True(daily.PageGameObject.activeSelf);
        int coin = (int)MainManager.Instance.Coin;
        daily.OnCollectClick();
        Game.Frames(5);
        // The first collection pays the first daily reward and stores day 1 and today's day of
        // year.
        Assert.Equal(coin + daily.DailyRewards[0].Value, (int)MainManager.Instance.Coin);
        Assert.Equal(1, PlayerData.GetInt("DailyCorrentDay"));
        Assert.Equal(today.DayOfYear, PlayerData.GetInt("DailyLastCorrectRewardDay"));
        Assert.Equal(DailyRewardSystem.State.ThisDayUsed, daily.CurrentState);
        daily.OnCollectClick();
        // A second collection on the same day pays nothing.
        Assert.Equal(coin + daily.DailyRewards[0].Value, (int)MainManager.Instance.Coin);
    }

    [Fact]
    public void TheEidDays()
    {
        Game.Start();
        CalendarSystem calendar = CalendarSystem.Instance;
        // The season runs from CharshanbeSoori through a span of EidDay days to Sizdahbedar, and
        // the next day is None again.
        Assert.Equal(CalendarSystem.EidDay.CharshanbeSoori, calendar.Check(new DateTime(2027, 3, 16)));
        Assert.Equal(CalendarSystem.EidDay.EidDay, calendar.Check(new DateTime(2027, 3, 21)));
        Assert.Equal(CalendarSystem.EidDay.EidDay, calendar.Check(new DateTime(2027, 4, 1)));
        Assert.Equal(CalendarSystem.EidDay.Sizdahbedar, calendar.Check(new DateTime(2027, 4, 2)));
        Assert.Equal(CalendarSystem.EidDay.None, calendar.Check(new DateTime(2027, 4, 3)));
        Assert.Equal(CalendarSystem.EidDay.None, calendar.Check(new DateTime(2027, 12, 18)));
    }

    [Fact]
    public void TheDaysBeforeCharshanbeSooriAreNoEidDays()
    {
        Game.Start();
        Assert.Equal(CalendarSystem.EidDay.None, CalendarSystem.Instance.Check(new DateTime(2027, 3, 1)));
    }

    [Fact]
    public void AHornQuestDoneGivesItsCoinsXpATitleAndANewQuest()
    {
        // Quests count only in a run entered after the tutorial.
        CoreManager core = MapGame.Enter(); // a player past the tutorial, where quests don't count
        QuestManager quests = QuestManager.Instance;
        Assert.Equal(QuestType.Horn, quests[2].type);
        // Horn quests need param[0] presses.
        for (int i = 0; i < quests[2].param[0]; i++)
            quests.Horn(); // the horn button's hook
        quests.DistanceCovered(1000, false, true, 40); // and the distance quest
        Assert.True(quests[2].Finished);
        Assert.True(quests[0].Finished);
        // Slot 1 does not finish here, so the test checks that it keeps its quest.
        Assert.False(quests[1].Finished);

        core.GoGameOverStaff();
        QuestsDonePanel panel = core.MySystemHUD.QuestDonePanelGameObject;
        Game.Frames(2);
        Assert.True(panel.myGameObject.activeSelf);
        int coin = (int)MainManager.Instance.Coin;
        int reward = quests[0].rewardCoins + quests[2].rewardCoins, xp = quests[0].xp + quests[2].xp;
        // Coins are paid as each line's animation event is handled, and only for the finished
        // slots 0 and 2.
        panel.LineDone(0); // each line's animation event
        panel.LineDone(2);
        Assert.Equal(coin + reward, (int)MainManager.Instance.Coin);
        // The XP bar passes the next title's points: the new title's window, one level up.
        Game.RunUntil(() => panel.newNicknamewindow.myGameObject.activeSelf);
        // The XP from the two quests passes the next title's points, so the level goes from 0 to
        // 1.
        Assert.Equal(1, UserManager.Instance.MyUsers.Level);
        Assert.Equal(NickNameSettings.Instance.nicknames[1].title, panel.newNicknamewindow.nicknameText.text);
        panel.newNicknamewindow.CloseButton_Click2();
        Assert.Contains(NickNameSettings.Instance.nicknames[1].title, panel.nicknameTexts[0].text);

        panel.HandIsDone(); // the hand's animation event
        Game.RunUntil(() => panel.nextButtonGameObject.activeSelf);
        // Finished slots move to new quest indexes 3 and 4 with their progress reset, and slot 1
        // keeps its quest.
        Assert.Equal(3, quests.currentQuestIndexes[0]);
        Assert.Equal(4, quests.currentQuestIndexes[2]);
        Assert.Equal(0f, quests[2].ProgressFloat);
        panel.SkipNextButton_Click();
        Assert.Equal(xp, UserManager.Instance.MyUsers.Xp);
        // Each slot's quest index is saved as "q" plus the slot number.
        Assert.Equal(4, PlayerPrefs.GetInt("q2"));
    }

    [Fact]
    public void ANewQuestSkipsTheFamilyOfAnUnfinishedOne_OneGameQuestsResetAtTheEnd()
    {
        Game.Start();
        // Saved quests: EarnMoney (5), DropOffPassengersOneGame (3), Horn (2).
        PlayerPrefs.SetInt("q0", 5);
        PlayerPrefs.SetInt("q1", 3);
        PlayerPrefs.SetFloat("qv0", 300f);
        PlayerPrefs.Save();
        Game.Restart();
        QuestManager quests = QuestManager.Instance;
        Assert.Equal(QuestType.EarnMoney, quests[0].type);
        Assert.Equal(300f, quests[0].ProgressFloat);
        int done = 0;
        quests.OnQuestDone += q => done++;
        for (int i = 0; i < 7; i++)
            quests.Horn();
        // Seven presses finish the horn quest, and the done event fires once.
        Assert.Equal(1, done);
        Assert.Equal(quests[2].param[0], quests[2].Progress);
        // Slot 2 is finished, so only it gets a new quest.
        quests.MakeNewQuests();
        // Next would be 6, EarnMoneyOneGame, of the family of EarnMoney still running: skipped for 0, CoverDistance.
        Assert.Equal(0, quests.currentQuestIndexes[2]);
        // The chosen index is saved right away.
        Assert.Equal(0, PlayerPrefs.GetInt("q2"));

        // A one-game quest loses its progress at the game's end, the others keep it.
        quests.DropOffPassenger(PassengerType.Pirzan_f, false);
        quests.DistanceCovered(100, false, false, 10);
        quests.GameFinished();
        // The one-game quest in slot 1 loses its progress at the game's end.
        Assert.Equal(0f, quests[1].ProgressFloat);
        Assert.Equal(100f, quests[2].ProgressFloat);
        // The distance quest keeps its 100 in memory and in storage.
        Assert.Equal(100f, PlayerPrefs.GetFloat("qv2", 0f));
    }

    static void Dial(SytaVel.Phone phone, string number)
    {
        phone.Activate();
        // Each digit character becomes its number by subtracting '0'.
        foreach (char c in number)
            phone.OnNumberClick(c - '0');
        phone.OnDialClick();
    }

    [Fact]
    public void AGiftCodeOnThePhoneGivesItsGiftOnce()
    {
        MapGame.Enter().MySystemHUD.OnMainMenuClick(); // a run and back: the menu is loaded a second time
        // The wait covers both the scene name and the loader, so the second menu load is fully in
        // place.
        Game.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu" && SceneLoader.Instance.AvailbeScene == Scenes.Menu);
        SytaVel.Phone phone = MenuScene.Instance.MyPhone;
        // Gift codes are read from the same phone that the menu uses.
        Assert.Same(SytaVel.FetchGifts.Instance.phone, phone);
        Dial(phone, "1357");
        // Code 1357 marks the AdsClear item as bought.
        Game.RunUntil(() => DataBase.Instance.AdsClear.Purchased);
        int coin = (int)MainManager.Instance.Coin;
        Dial(phone, "2468");
        Game.RunUntil(() => PlayerData.GetInt("Gift2468-Collected") == 1);
        Game.Frames(2);
        // Code 2468 pays 2000 coins once it is marked collected.
        Assert.Equal(coin + 2000, (int)MainManager.Instance.Coin);
        coin = (int)MainManager.Instance.Coin;
        Dial(phone, "2468");
        Dial(phone, "9999");
        Game.Frames(10);
        // A second 2468 and the unknown 9999 pay nothing.
        Assert.Equal(coin, (int)MainManager.Instance.Coin);
    }

    [Fact]
    public void TheDistanceMilestoneGivesTheClassicBenzOnce()
    {
        Game.Start();
        // The added distance is enough to fill the Benz milestone while the other window stays
        // unfilled.
        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.TotalDistance, 500000);
        ExtraRewards extra = ExtraRewards.Instance;
        extra.ShowPage();
        Assert.True(extra.DistanceExtraWindow.FullObj.activeSelf);
        Assert.True(extra.NazarDriverExtraWindow.NonFullObj.activeSelf);
        int cars = PlayerInformation.Instance.PlayerCar.Count;
        extra.DistanceExtraWindow.OnClickCorrect();
        Assert.Equal(cars + 1, PlayerInformation.Instance.PlayerCar.Count);
        Assert.Equal(CarType.PersonalOldBenz, PlayerInformation.Instance.PlayerCar[cars].MyType);
        Assert.True(extra.BenzClassicCorrected);
        Assert.True(extra.DistanceExtraWindow.TickObj.activeSelf);
        extra.DistanceExtraWindow.OnClickCorrect();
        // A second claim adds no car, since the milestone is already marked as claimed.
        Assert.Equal(cars + 1, PlayerInformation.Instance.PlayerCar.Count);
    }

    [Fact]
    public void TheStoryStartsRunsItsPartsAndPlaysTheirConversation()
    {
        Game.Start();
        StoryLine line = StoryManager.Instance.ActiveStoryLine;
        Assert.True(line.IsRun);
        Assert.Equal(0, line.CurrentStory);
        // The "irs" key records that the story is running.
        Assert.Equal(1, PlayerData.GetInt(line.name + "irs"));

        // Part 1: drive its metres; its action puts a conversation on the street menu.
        StoryManager.Instance.PlayerLeftDistance(400);
        Assert.Equal(0, line.CurrentStory);
        // Distance adds up across calls: 400 did not finish the part, and 600 more completes it.
        StoryManager.Instance.PlayerLeftDistance(600);
        Assert.Equal(1, PlayerData.GetInt(line.name + "-cs"));
        Assert.NotEqual("", Nim_Manager.Instance.CurrentMenuConversationPath);
        Nim_MainMenuManager menu = Nim_MainMenuManager.Instance;
        menu.OnStartGameClick();
        // The phone rings and the conversation from Resources plays to its end.
        Game.RunUntil(() => menu.MyCharacter.MyAnimator.GetBool("Phone"));
        // The waits for the Phone flag going up and then down span the whole conversation.
        Game.RunUntil(() => !menu.MyCharacter.MyAnimator.GetBool("Phone"));
        Conversation played = Resources.Load<Conversation>("Nim/Conversation/Story/Part1Done");
        Assert.Equal(SpeakersType.Phone_Ahmad_FirstMan, played.Type);
        Assert.Equal(2, played.Speaks.Length);
        // Once the conversation has played, the path is cleared so it does not play again.
        Assert.Equal("", Nim_Manager.Instance.CurrentMenuConversationPath);

        // Part 2 wants a Peugeot 405 bought: the street menu says so until one is had.
        Assert.NotEqual("", StoryManager.Instance.CheckStoryNeeds(CarType.TaxiPride));
        PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405);
        // Owning the 405 finishes part 2.
        Assert.Equal(2, line.CurrentStory);
        // Its action brings Asghar on the street: he talks and offers his first item, which the billing answers unpaid.
        AsgharManager asghar = AsgharManager.Instance;
        // Going back to the menu and starting again lets part 3's street action appear.
        menu.OnBackToMennuClick();
        menu.OnStartGameClick();
        Game.RunUntil(() => asghar.MyJafarTicket.MygameObject.activeSelf);
        Assert.True(menu.JafarGameObject.activeSelf);
        asghar.MyJafarTicket.OnOkClick();
        Assert.NotEqual(SubDialogTypes.CafeFailBuying, SubDialogSystem.Instance.CurrentSubDialog); // the billing answers on a later frame
        // The billing answers unpaid, so the item stays unbought.
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.CafeFailBuying);
        Assert.False(DataBase.Instance.JafarItem1.Purchased);
        menu.OnJafarClick(); // a tap on him: he offers it again
        Game.RunUntil(() => asghar.MyJafarTicket.MygameObject.activeSelf);
        asghar.MyJafarTicket.OnCancellClick();
        // Cancelling leaves the character on the street.
        Assert.True(menu.JafarGameObject.activeSelf);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
        // Part 3 needs the taxi Peugeot 405 (or its personal one).
        Assert.NotEqual("", StoryManager.Instance.CheckStoryNeeds(CarType.TaxiPride));
        // Either 405, taxi or personal, meets part 3's need.
        Assert.Equal("", StoryManager.Instance.CheckStoryNeeds(CarType.TaxiPeugeot405));
        Assert.Equal("", StoryManager.Instance.CheckStoryNeeds(CarType.PersonalPeugeot405));
    }

    [Fact]
    public void AnUnpaidTicketBuysNothing_AsgharsItemComesByPhoneCode()
    {
        Game.Start();
        Nim_UI_NaziTicketShop shop = Nim_UI_NaziTicketShop.Instance;
        // The billing replies on a later frame.
        shop.BuyBusTicket();
        Assert.NotEqual(SubDialogTypes.CafeFailBuying, SubDialogSystem.Instance.CurrentSubDialog); // the billing answers on a later frame
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.CafeFailBuying);
        Assert.False(DataBase.Instance.NaziBusTicket.Purchased);
        shop.BuyAirPlanTicket();
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.CafeFailBuying);
        Assert.False(DataBase.Instance.NaziTicketIsPurchase);
        // The failed air ticket leaves nothing bought and nothing on its way.
        Assert.False(shop.NaziInWay);

        Dial(MenuScene.Instance.MyPhone, "7777");
        // Code 7777 gives the character's item without payment.
        Game.RunUntil(() => DataBase.Instance.JafarItem1.Purchased);
        // Receiving the item does not mark the character's part as done.
        Assert.False(AsgharManager.Instance.JafarDone);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged); // Asghar's thanks are played
    }
    [Fact]
    public void AFriendsRequestBringsTheGiftPageAndGetGiftGivesTheFirstGiftOnce()
    {
        Game.Start();
        // The friend slot keys are read only after the phone is registered.
        Game.RunUntil(() => UserManager.Instance.RegisteredPhone);
        // A friend dialled the player's number: the server holds the friend's id in the first slot, waiting.
        WriteUserData(new Dictionary<string, string> { ["Friendrequest1"] = "F00D", ["Friendrequest1Use"] = "1" });
        Game.Restart();
        UserManager user = UserManager.Instance;
        UserManagerGiftMessagePage page = user.MyGiftMessagePage;
        Game.RunUntil(() => page.MyGameObject.activeSelf);
        // The friend's id comes from the first slot.
        Assert.Equal("F00D", user.Gift1NameFriend);
        int coin = (int)MainManager.Instance.Coin;
        page.GetGift();
        // The gift pays 4000 coins, closes this page and shows the item page.
        Assert.Equal(coin + 4000, (int)MainManager.Instance.Coin);
        Assert.True(ShowThingsSystem.Instance.Page.activeSelf);
        Assert.False(page.MyGameObject.activeSelf);
        Game.RunUntil(() => user.GiftStatesUploaded);
        string use = null;
        PlayFabClientAPI.GetUserData(new GetUserDataRequest { Keys = new List<string> { "Friendrequest1Use" } }, r => use = r.Data["Friendrequest1Use"].Value, e => use = "");
        Game.RunUntil(() => use != null);
        // Taking the gift marks the slot as "2" on the server.
        Assert.Equal("2", use);
        page.GetGift();
        // A second GetGift pays nothing, since the slot is no longer waiting.
        Assert.Equal(coin + 4000, (int)MainManager.Instance.Coin);
    }
}
