/// <summary>
/// Defines the fixed catalogue of quests as static Quest instances, each with an Id, a reward, a
/// text Key, a TargetValue and two delegates that write into the shared QuestManager.Instance state
/// (StartingValue, TargetValue, CurrentValue). Most quests hand one player or session counter to
/// Quest.StdPreset and Quest.StdTarget. The rest rebuild CurrentValue themselves from faction
/// reputations and call CompleteQuest once the goal is met. HalfLove's Preset reads CurrentQuest,
/// so a quest is expected to be current before its Preset runs. The All array lists every quest in
/// Id order.
/// </summary>
public static class Quests {
	public static Quest FastGold = new Quest { Id = 0, Reward = 2, Key = "Quest.FastGold", TargetValue = 3, Preset = delegate {
			Quest.StdPreset (0);
		}, Target = delegate {
			// CurrentValue is rebuilt from zero on every call, so it reflects the present
			// reputations rather than a running total.
			QuestManager.Instance.CurrentValue = 0;
			// Only turns 1 to 10 count; from turn 11 the count stays 0 and the quest cannot
			// complete. Example: reputations 12, 11, 15, 9 on turn 8 give 3 and complete it.
			if(GameSession.Current.Turns <= 10) {
				foreach(Faction f in Factions.Instance.All) {
					if(f.Reputation > 10) {
						QuestManager.Instance.CurrentValue ++;
					}
				}
			}
			// Uses >= so completion still fires when more factions qualify than TargetValue.
			if(QuestManager.Instance.CurrentValue >= QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest();
			}
		}
	};
	public static Quest Winner = new Quest { Id = 1, Reward = 3, Key = "Quest.Winner", TargetValue = 5,
		Preset = () => {
			// Preset and Target receive the same counter; every StdPreset/StdTarget pair in this
			// class passes one expression to both.
			Quest.StdPreset (Alpha.Player.RealPlayer.WarsVictored);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.WarsVictored);
		}
	};
	public static Quest PeopleAudience50 = new Quest { Id = 2, Reward = 3, Key = "Quest.PeopleAudience50", TargetValue = 50,
		Preset = () => {
			// Audience quests pass the player's total audience for one faction; People needs 50,
			// the other five factions 30.
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.People));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.People));
		}
	};
	public static Quest RichesAudience30 = new Quest { Id = 3, Reward = 2, Key = "Quest.RichesAudience30", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Riches));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Riches));
		}
	};
	public static Quest PoliceAudience30 = new Quest { Id = 4, Reward = 2, Key = "Quest.PoliceAudience30", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Police));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Police));
		}
	};
	public static Quest MilitaryAudience30 = new Quest { Id = 5, Reward = 2, Key = "Quest.MilitaryAudience30", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Military));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Military));
		}
	};
	public static Quest RightDefandersAudience30 = new Quest { Id = 6, Reward = 2, Key = "Quest.RightDefendersAudience30", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.RightDefenders));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.RightDefenders));
		}
	};
	public static Quest FamilyAudience30 = new Quest { Id = 7, Reward = 2, Key = "Quest.FamilyAudience30", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Family));
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GetTotalAudienceCount (Factions.Instance.Family));
		}
	};
	public static Quest NearMiss = new Quest { 
		Id = 8, 
		Reward = 2, 
		Key = "Quest.NearMiss",
		TargetValue = 3, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = 0;
			foreach (Faction f in Factions.Instance.All) {
				if (f.Reputation == 4) {
					// Counts factions at exactly reputation 4; the pre-increment is compared with
					// TargetValue and the break stops the loop, so CurrentValue never goes past 3
					// here.
					if (++ QuestManager.Instance.CurrentValue == QuestManager.Instance.TargetValue) {
						QuestManager.Instance.CompleteQuest ();
						break;
					}
				}
			}
		}
	};
	public static Quest FastFail = new Quest { 
		Id = 9, 
		Reward = 2, 
		Key = "Quest.FastFail", 
		TargetValue = 3,
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = 0;
			// Same turn window as FastGold, but counts factions at reputation 3 or less.
			if(GameSession.Current.Turns <= 10) {
				foreach(Faction f in Factions.Instance.All) {
					if(f.Reputation <= 3) {
						QuestManager.Instance.CurrentValue ++;
					}
				}
			}
			if(QuestManager.Instance.CurrentValue >= QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest();
			}
		}
	};
	public static Quest NinthGold = new Quest { 
		Id = 10, 
		Reward = 2, 
		Key = "Quest.NinthGold", 
		TargetValue = 9,
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = 0;
			foreach (Faction f in Factions.Instance.All) {
				// Completes only when some faction sits at exactly 10 + 9 = 19, and then reports
				// the full target as progress.
				if (f.Reputation == 10 + QuestManager.Instance.TargetValue) {
					QuestManager.Instance.CompleteQuest ();
					QuestManager.Instance.CurrentValue = QuestManager.Instance.TargetValue;
					break;
				}
				// Otherwise CurrentValue keeps the largest reputation minus 10 seen so far;
				// starting from 0 hides negative values. Example: reputations 14, 17, 8 give 7.
				QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (QuestManager.Instance.CurrentValue, f.Reputation - 10);
			}
		}
	};
	public static Quest UpTwoGold = new Quest { Id = 11, Reward = 2, Key = "Quest.GoldRush", TargetValue = 20,
		Preset = () => {
			// UpTwoGold, GoldRush and GoldenGod all count GoldCrossGained, with targets 20, 30 and
			// 50.
			Quest.StdPreset (Alpha.Player.RealPlayer.GoldCrossGained);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GoldCrossGained);
		}
	};
	/// <summary>
	/// Separator is set only on this quest and Billionare; both track TotalMoneyIncome, to
	/// 5,000,000 and 10,000,000.
	/// </summary>
	public static Quest Millionare = new Quest { Id = 12, Reward = 2, Key = "Quest.Millionare", TargetValue = 5000000, Separator = "Quests.Of",
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.TotalMoneyIncome);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.TotalMoneyIncome);
		}
	};
	public static Quest Billionare = new Quest { Id = 13, Reward = 3, Key = "Quest.Millionare", TargetValue = 10000000, Separator = "Quests.Of",
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.TotalMoneyIncome);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.TotalMoneyIncome);
		}
	};
	public static Quest LongLife = new Quest { Id = 14, Reward = 3, Key = "Quest.LongLife", TargetValue = 50,
		Preset = () => {
			// Preset passes 0 rather than the current turn, and Target passes
			// GameSession.Current.Turns itself; Immortal does the same with target 90.
			Quest.StdPreset (0);
		}, Target = delegate {
			Quest.StdTarget (GameSession.Current.Turns);
		}
	};
	public static Quest Immortal = new Quest { Id = 15, Reward = 4, Key = "Quest.LongLife", TargetValue = 90,
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			Quest.StdTarget (GameSession.Current.Turns);
		}
	};
	public static Quest Jobster = new Quest { Id = 16, Reward = 2, Key = "Quest.Jobster", TargetValue = 25,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.TotalBribes);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.TotalBribes);
		}
	};
	public static Quest Oppressor = new Quest { Id = 17, Reward = 2, Key = "Quest.Oppressor", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.TotalJails);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.TotalJails);
		}
	};
	public static Quest SayYes = new Quest { Id = 18, Reward = 2, Key = "Quest.SayYes", TargetValue = 50,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.YesAnswers);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.YesAnswers);
		}
	};
	public static Quest SayNo = new Quest { Id = 19, Reward = 2, Key = "Quest.SayNo", TargetValue = 50,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.NoAnswers);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.NoAnswers);
		}
	};
	public static Quest ForThePeople = new Quest {
		Id = 20,
		Reward = 2,
		Key = "Quest.ForThePeople",
		TargetValue = 6,
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			// Progress is how far People's reputation stands above 10, floored at 0; completion
			// needs reputation of at least 10 + 6 = 16. Example: 14 shows 4, 16 completes.
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.People.Reputation - 10);
			if (Factions.Instance.People.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest ForTheRiches = new Quest {
		Id = 21,
		Reward = 2,
		Key = "Quest.ForTheRiches",
		TargetValue = 5, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			// Same rule as ForThePeople with target 5, so Riches must reach reputation 15; the
			// next four quests repeat it for their own faction.
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.Riches.Reputation - 10);
			if (Factions.Instance.Riches.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest ForTheRights = new Quest {
		Id = 22,
		Reward = 2,
		Key = "Quest.ForTheRights",
		TargetValue = 5,
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.RightDefenders.Reputation - 10);
			if (Factions.Instance.RightDefenders.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest ForTheArmy = new Quest {
		Id = 23,
		Reward = 2,
		Key = "Quest.ForTheArmy",
		TargetValue = 5, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.Military.Reputation - 10);
			if (Factions.Instance.Military.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest ForThePolice = new Quest {
		Id = 24,
		Reward = 2,
		Key = "Quest.ForThePolice",
		TargetValue = 5, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.Police.Reputation - 10);
			if (Factions.Instance.Police.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest ForTheFamily = new Quest {
		Id = 25,
		Reward = 2,
		Key = "Quest.ForTheFamily",
		TargetValue = 5, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = UnityEngine.Mathf.Max (0, Factions.Instance.Family.Reputation - 10);
			if (Factions.Instance.Family.Reputation >= 10 + QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest ();
			}
		}
	};
	public static Quest GoldRush = new Quest { Id = 26, Reward = 3, Key = "Quest.GoldRush", TargetValue = 30,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GoldCrossGained);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GoldCrossGained);
		}
	};
	public static Quest GoldenGod = new Quest { Id = 27, Reward = 4, Key = "Quest.GoldRush", TargetValue = 50,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.GoldCrossGained);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.GoldCrossGained);
		}
	};
	public static Quest RedZone = new Quest { 
		Id = 28, 
		Reward = 2, 
		Key = "Quest.RedZone", 
		TargetValue = 4, 
		Preset = () => {
			Quest.StdPreset (0);
		}, Target = delegate {
			QuestManager.Instance.CurrentValue = 0;
			// Counts factions at reputation 3 or less with no turn limit, and needs 4 of them
			// rather than FastFail's 3.
			foreach (Faction f in Factions.Instance.All) {
				if (f.Reputation <= 3) {
					QuestManager.Instance.CurrentValue ++;
				}
			}
			if(QuestManager.Instance.CurrentValue >= QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest();
			}
		}
	};
	public static Quest FastJailed = new Quest { 
		Id = 29, 
		Reward = 2, 
		Key = "Quest.FastJailed", 
		TargetValue = 3,
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.TotalJails);
		}, Target = delegate {
			// After turn 10 CurrentValue is pinned to QuestManager.Instance.StartingValue and
			// StdTarget is not called, so later jails bring no progress.
			if(GameSession.Current.Turns > 10) {
				QuestManager.Instance.CurrentValue = QuestManager.Instance.StartingValue;
			}else{
				Quest.StdTarget (Alpha.Player.RealPlayer.TotalJails);
			}
		}
	};
	public static Quest HalfLove = new Quest { 
		Id = 30, 
		Reward = 2, 
		Key = "Quest.HalfLove", 
		TargetValue = 3, 
		Preset = () => {
			// Sets the manager's values directly instead of calling Quest.StdPreset; CurrentQuest
			// must already be this quest for the target copy to be right.
			QuestManager.Instance.StartingValue = 0;
			QuestManager.Instance.TargetValue = QuestManager.Instance.CurrentQuest.TargetValue;
		}, Target = delegate {
			// Same count as FastGold (reputation above 10, three factions), but with no turn
			// limit.
			QuestManager.Instance.CurrentValue = 0;
			foreach (Faction f in Factions.Instance.All) {
				if (f.Reputation > 10) {
					QuestManager.Instance.CurrentValue ++;
				}
			}
			if(QuestManager.Instance.CurrentValue >= QuestManager.Instance.TargetValue) {
				QuestManager.Instance.CompleteQuest();
			}
		}
	};
	public static Quest Untouchable = new Quest { 
		Id = 31, 
		Reward = 2, 
		Key = "Quest.Untochable", 
		TargetValue = 10, 
		Preset = () => {
			// Untouchable and UntouchableQueen both count AttempAvoided, to 10 and 20.
			Quest.StdPreset (Alpha.Player.RealPlayer.AttempAvoided);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.AttempAvoided);
		}
	};
	public static Quest UntouchableQueen = new Quest { 
		Id = 32, 
		Reward = 4, 
		Key = "Quest.Untochable", 
		TargetValue = 20, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.AttempAvoided);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.AttempAvoided);
		}
	};
	public static Quest Secure = new Quest { 
		Id = 33, 
		Reward = 3, 
		Key = "Quest.Secure", 
		TargetValue = 10, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.SecurityKilled);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.SecurityKilled);
		}
	};
	public static Quest Passion = new Quest { 
		Id = 34, 
		Reward = 2, 
		Key = "Quest.Passion", 
		TargetValue = 10, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.PopularPassions);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.PopularPassions);
		}
	};
	public static Quest OneTimeSurvivor = new Quest {
		Id = 35,
		Reward = 3,
		Key = "Quest.OneTimeSurvivor",
		TargetValue = 3,
		OneSession = true, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.Catastrophies);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.Catastrophies);
		}
	};
	public static Quest Survivor = new Quest { 
		Id = 36, 
		Reward = 2, 
		Key = "Quest.Survivor", 
		TargetValue = 5, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.Catastrophies);
		}, Target = delegate {
			// Counts the same Catastrophies statistic as OneTimeSurvivor, with a target of 5 and
			// without OneSession.
			Quest.StdTarget (Alpha.Player.RealPlayer.Catastrophies);
		}
	};
	public static Quest Plagues = new Quest { 
		Id = 37, 
		Reward = 2, 
		Key = "Quest.Plagues", 
		TargetValue = 4, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.Plagues);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.Plagues);
		}
	};
	public static Quest Cataclysms = new Quest { 
		Id = 38, 
		Reward = 2, 
		Key = "Quest.Cataclysms", 
		TargetValue = 4, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.Cataclysms);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.Cataclysms);
		}
	};
	public static Quest OilKing = new Quest { 
		Id = 39, 
		Reward = 2, Key = "Quest.OilKing", 
		TargetValue = 10, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.OilDerricks);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.OilDerricks);
		}
	};
	public static Quest BlackGold = new Quest { 
		Id = 40, 
		Reward = 3, 
		Key = "Quest.BlackGold", 
		TargetValue = 3, 
		OneSession = true, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.OilDerricks);
		}, Target = delegate {
			// Counts OilDerricks like OilKing but needs only 3, with OneSession set.
			Quest.StdTarget (Alpha.Player.RealPlayer.OilDerricks);
		}
	};
	public static Quest OilMoney = new Quest { 
		Id = 41, 
		Reward = 4, 
		Key = "Quest.OilMoney", 
		TargetValue = 2000000, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.MoneyFromOil);
		}, Target = delegate {
			Quest.StdTarget (Alpha.Player.RealPlayer.MoneyFromOil);
		}
	};
	public static Quest FastOilMoney = new Quest { 
		Id = 42, 
		Reward = 2, 
		Key = "Quest.FastOilMoney", 
		TargetValue = 500000, 
		OneSession = true, 
		Preset = () => {
			Quest.StdPreset (Alpha.Player.RealPlayer.MoneyFromOil);
		}, Target = delegate {
			// Counts MoneyFromOil like OilMoney but needs only 500,000 instead of 2,000,000, with
			// OneSession set.
			Quest.StdTarget (Alpha.Player.RealPlayer.MoneyFromOil);
		}
	};
	/// <summary>
	/// Must stay after every quest field: static field initializers run in textual order, so moving
	/// it up would fill it with nulls. Its 43 entries are in Id order, 0 to 42, so All[q.Id] is q.
	/// Keys are not unique (Millionare and Billionare share one), so only Id tells quests apart.
	/// </summary>
	public static Quest[] All = new Quest[] {
		FastGold,
		Winner,
		PeopleAudience50,
		RichesAudience30,
		PoliceAudience30,
		MilitaryAudience30,
		RightDefandersAudience30,
		FamilyAudience30,
		NearMiss,
		FastFail,
		NinthGold,
		UpTwoGold,
		Millionare,
		Billionare,
		LongLife,
		Immortal,
		Jobster,
		Oppressor,
		SayYes,
		SayNo,
		ForThePeople,
		ForTheRiches,
		ForTheRights,
		ForTheArmy,
		ForThePolice,
		ForTheFamily,
		GoldRush,
		GoldenGod,
		RedZone,
		FastJailed,
		HalfLove,
		Untouchable,
		UntouchableQueen,
		Secure,
		Passion,
		OneTimeSurvivor,
		Survivor,
		Plagues,
		Cataclysms,
		OilKing,
		BlackGold,
		OilMoney,
		FastOilMoney
	};
}
