/*
 * Holds one player's persistent state in a DataTree and exposes it as typed properties keyed by
 * dotted strings such as Player.Consul or Stats.Turns. A lazily created shared instance,
 * RealPlayer, is the only one allowed to load or save, and SaveToFile writes only after
 * LoadFromFile has run and something has changed. Setters write through to the tree and mark the
 * player dirty, some only when the value differs, and a few getters also write defaults on first
 * read. Some properties cache their value in a field, using -1, DateTime.MinValue or null to mean
 * not yet read, while others read the tree on every access. Several setters also advance
 * achievement progress or raise game events, so assigning a value can do more than store it.
 */
using UnityEngine;
using System;
using Core.Extensions;

namespace Alpha
{
    /// <summary>
    /// Player
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Storage name passed by both SaveToFile and LoadFromFile, so saving and loading always
        /// address the same entry.
        /// </summary>
        public const string FILE_NAME = "player";

        /// <summary>
        /// Backing store for every persisted value; each property reads and writes it by a dotted
        /// key.
        /// </summary>
        private DataTree _dataRoot;
        /// <summary>
        /// Set only by LoadFromFile; until then SaveToFile returns early, so a fresh, empty tree is
        /// never written out before stored data has been read.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Set by setters and some getters when the tree changes, cleared after a save or a load;
        /// SaveToFile writes nothing unless this is set or force is passed.
        /// </summary>
        protected bool dirty;

        /// <summary>
        /// Cached copies of stored integers; -1 means not yet read from the tree, so a stored value
        /// of -1 would be read from the tree again on each access.
        /// </summary>
        private int _consul;
        private int _fee;
        private int _moneySpend;
        /// <summary>
        /// Newest UTC time seen so far by SafeUtcNow; MinValue means it has not been read from the
        /// tree yet.
        /// </summary>
        private DateTime _safeUtcNow;
        private bool _firstLaunch;
        private DateTime _nextQuestTime;
        private string _fbAccessToken;
        /// <summary>
        /// Nullable so that no value means not yet read, leaving false free as a real setting.
        /// </summary>
        private bool? _simpleGraphic;
        private string _language;

        /// <summary>
        /// Held only in memory: nothing in this class writes it to the tree, so it is not saved.
        /// </summary>
        public bool IsActiveConsul;
        
        #region Constructor
        public Player()
        {
            // These sentinel values make each caching getter load from the tree on its first
            // access.
            _consul = -1;
            _fee = -1;
            _moneySpend = -1;
            _safeUtcNow = DateTime.MinValue;
            _nextQuestTime = DateTime.MinValue;
            // Empty until LoadFromFile fills it; getters that run before that return their
            // defaults.
            _dataRoot = new DataTree();
        }
        #endregion

        #region Singleton
        /// <summary>
        /// Backing field of RealPlayer; created on first read unless something assigns it first.
        /// </summary>
        private static Player _instance = null;
        public static Player RealPlayer
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Player();
                }

                return _instance;
            }
            set
            {
                // Replacing the instance moves save and load rights to the new object, because
                // IsRealPlayer compares references with this field.
                _instance = value;
            }
        }
       
        public bool IsRealPlayer
        {
            // Reference comparison, so another Player holding the same data still counts as not
            // real and cannot save or load.
            get { return object.ReferenceEquals(this, _instance); }
        }
        #endregion

        #region Data

        /// <summary>
        /// Exposes the tree for callers that read or write keys directly; writes made that way do
        /// not set dirty.
        /// </summary>
        public DataTreeNode DataRoot { get { return _dataRoot; } }

        #endregion

        #region Save/Load
        /// <summary>
        /// Saves quest progress and then the tree, only for the real player, only after a load, and
        /// only when something changed or force is true.
        /// </summary>
        public void SaveToFile(string filename = null, bool force = false)
        {
            // Each condition ends the call silently: a call before LoadFromFile, from an instance
            // other than RealPlayer, or with nothing changed and no force does nothing.
            if (IsRealPlayer == false || _isLoaded == false || (!dirty && !force))
                return;

            // QuestManager saves its progress each time the player is saved, before the tree is
            // written.
            QuestManager.Instance.SaveProgress();
            Storage.Save(_dataRoot, FILE_NAME);

            // Cleared only after both saves have returned; if either throws, dirty stays set and a
            // later call tries again.
            dirty = false;
        }

        /// <summary>
        /// Fills the tree from storage for the real player only, and enables saving from then on.
        /// </summary>
        public void LoadFromFile(string filename = null)
        {
            if (IsRealPlayer == false)
                return;
            
            // Cached fields such as _consul or _language are not reset here, so values read before
            // loading keep what they cached; read those properties only after this call.
            Storage.Load(_dataRoot, FILE_NAME);
            _isLoaded = true;
            // A fresh load counts as unchanged, so nothing is written back until a setter or a
            // writing getter modifies the tree.
            dirty = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns a UTC time that never moves backwards across reads or saved sessions: it starts
        /// from the stored Player.LastDateTime and follows the device clock only while the clock is
        /// not earlier than that. With a stored time T and a clock reading one hour before T, the
        /// getter keeps returning T until the clock passes it.
        /// </summary>
        public DateTime SafeUtcNow
        {
            get
            {
                // First read: take the stored time, or the current time when nothing has been
                // stored yet.
                if (_safeUtcNow == DateTime.MinValue)
                    _safeUtcNow = new DateTime(DataRoot.GetInt64("Player.LastDateTime", DateTime.UtcNow.Ticks), DateTimeKind.Utc);
                
                DateTime now = DateTime.UtcNow;
                // Equal or later clock: advance and persist, so the stored value is always the
                // newest time seen; this marks the player dirty on almost every read.
                if (now >= _safeUtcNow)
                {
                    _safeUtcNow = now;
                    DataRoot.SetInt64("Player.LastDateTime", _safeUtcNow.Ticks);
                    dirty = true;
                }
                
                return _safeUtcNow;
            }
        }

        /// <summary>
        /// Money spent, with a load-once cache; the setter also credits any increase to the
        /// BudgetMaster achievement.
        /// </summary>
        public int MoneySpend
        {
            get
            {
                // Stored default is 0, so after the first read the field leaves the -1 sentinel
                // unless -1 itself was stored.
                if (_moneySpend == -1)
                    _moneySpend = DataRoot.GetInt32("Player.MoneySpend", 0);

                return _moneySpend;
            }
            set
            {
                // Reading MoneySpend rather than the field loads the cache first, so _moneySpend
                // below holds the stored amount and not -1. The block runs whenever dirty is true,
                // including when an earlier change already set it.
                dirty = dirty || (MoneySpend != value);

                if (dirty)
                {
                    // Only increases count: going from 300 to 500 adds 200, going from 500 to 300
                    // adds Math.Max(0, -200), which is 0.
                    AchievementProgress.IncreaseBy("BudgetMaster", Math.Max(0, value - _moneySpend));
                    _moneySpend = value;
                    DataRoot.SetInt32("Player.MoneySpend", value);
                }
            }
        }

        public int Consul
        {
            get
            {
                // With nothing stored, the starting amount comes from GameConst.STARTING_CONSUL.
                if (_consul == -1)
                    _consul = DataRoot.GetInt32("Player.Consul", GameConst.STARTING_CONSUL);

                return _consul;
            }

            set
            {
                // Compares with the raw field, which is -1 if the getter has not run yet, so a
                // first assignment before any read counts as a change.
                dirty = dirty || (_consul != value);

                if (dirty)
                {
                    // The event carrying the new value is raised before the field and the tree are
                    // updated.
                    Events.Instance.Raise(new ConsulChangedEvent(value));

                    _consul = value;
                    DataRoot.SetInt32("Player.Consul", value);
                }
            }
        }

        /// <summary>
        /// Stored fee, defaulting to 100000; its setter follows the same pattern as Consul and
        /// raises FeeChangedEvent before storing.
        /// </summary>
        public int Fee
        {
            get
            {
                if (_fee == -1)
                    _fee = DataRoot.GetInt32("Player.Fee", 100000);

                return _fee;
            }

            set
            {
                // Like Consul, this compares with the raw field, so an assignment before the first
                // read always counts as a change.
                dirty = dirty || (_fee != value);
                if (dirty)
                {
                    Events.Instance.Raise(new FeeChangedEvent(value));

                    _fee = value;
                    DataRoot.SetInt32("Player.Fee", value);
                }
            }
        }

        public bool FirstLaunch
        {
            get
            {
                // True when NextQuestTime has never been set and reads as DateTime.MinValue; once
                // true it stays true for this instance, even if NextQuestTime is set later.
                if (NextQuestTime == DateTime.MinValue)
                    _firstLaunch = true;

                return _firstLaunch;
            }
        }

        public DateTime NextQuestTime
        {
            get
            {
                // A stored MinValue leaves the sentinel in place, so the tree is read again on
                // each access until a real time is assigned.
                if (_nextQuestTime == DateTime.MinValue)
                    _nextQuestTime = new DateTime(DataRoot.GetInt64("Player.NextQuestTime", DateTime.MinValue.Ticks), DateTimeKind.Utc);

                return _nextQuestTime;
            }

            set
            {
                // Always marks dirty, even when the same time is assigned again.
                dirty = true;
                _nextQuestTime = value;
                DataRoot.SetInt64("Player.NextQuestTime", value.Ticks);
            }
        }

        public string FbAccessToken
        {
            get
            {
                // Null stays the sentinel, so an absent token is looked up in the tree again on
                // each read.
                if (_fbAccessToken == null)
                    _fbAccessToken = DataRoot.GetString("Player.FbAccessToken", null);

                return _fbAccessToken;
            }

            set
            {
                dirty = true;
                _fbAccessToken = value;
                DataRoot.SetString("Player.FbAccessToken", value);
            }
        }
        #endregion

        #region Game State

        /// <summary>
        /// Получает или задает флаг упрощения графики.
        /// </summary>
        public bool SimpleGraphic
        {
            get
            {
                // The nullable field is the load-once marker; after the first read the tree is not
                // consulted again for this flag.
                if (!_simpleGraphic.HasValue)
                    _simpleGraphic = DataRoot.GetBoolean("Player.SimpleGraphic", false);

                return _simpleGraphic.Value;
            }

            set
            {
                // Marks dirty on every assignment, even when the value is unchanged.
                dirty = true;
                _simpleGraphic = value;
                DataRoot.SetBoolean("Player.SimpleGraphic", value);
            }
        }
        
        #endregion

        #region StatisticProperties

        /// <summary>
        /// Flag indicates the first login via FB
        /// </summary>
        public bool FBFirstLogin
        {
            // Statistics from here on have no cache: each read goes to the tree and each write
            // marks the player dirty. The three login flags default to true until something sets
            // them.
            get
            {
                return DataRoot.GetBoolean("Stats.FBFirstLogin", true);
            }

            set
            {
                DataRoot.SetBoolean("Stats.FBFirstLogin", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Flag indicates the first login via TW
        /// </summary>
        public bool TWFirstLogin
        {
            get
            {
                return DataRoot.GetBoolean("Stats.TWFirstLogin", true);
            }

            set
            {
                DataRoot.SetBoolean("Stats.TWFirstLogin", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Flag indicates the first login via VK
        /// </summary>
        public bool VKFirstLogin
        {
            get
            {
                return DataRoot.GetBoolean("Stats.VKFirstLogin", true);
            }

            set
            {
                DataRoot.SetBoolean("Stats.VKFirstLogin", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает пройденных игроком ходов
        /// </summary>
        public int TotalTurns
        {
            get
            {
                return DataRoot.GetInt32("Stats.Turns", 0);
            }

            set
            {
                // Callers increment by read-modify-write through the getter, so the stored value
                // is always the base of the next step.
                DataRoot.SetInt32("Stats.Turns", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Максимальное количество потоженных в одну сессию ходов
        /// </summary>
        public int MaxTurnsInOneSession
        {
            get
            {
                return DataRoot.GetInt32("Stats.MaxTurnsInOneSession", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.MaxTurnsInOneSession", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает потраченные игроком деньги
        /// </summary>
        public int TotalMoneySpend
        {
            get
            {
                return DataRoot.GetInt32("Stats.MoneySpend", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.MoneySpend", value);
                dirty = true;

            }
        }

        /// <summary>
        /// Число получено денег
        /// </summary>
        public int TotalMoneyIncome
        {
            get
            {
                return DataRoot.GetInt32("Stats.TotalMoneyIncome", 0);
            }

            // Both achievements get the difference between the new and the stored total, so the
            // old value must be read before the write below; lowering the total passes a negative
            // amount.
            set
            {
                AchievementProgress.IncreaseBy("Rich", value - TotalMoneyIncome);
                AchievementProgress.IncreaseBy("SoRich", value - TotalMoneyIncome);

                DataRoot.SetInt32("Stats.TotalMoneyIncome", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Число потраченного на консула
        /// </summary>
        public int ConsulUsed
        {
            get
            {
                return DataRoot.GetInt32("Stats.ConsulUsed", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.ConsulUsed", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает количество революций
        /// </summary>
        public int Revolutions
        {
            get
            {
                return DataRoot.GetInt32("Stats.Revolutions", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.Revolutions", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает суммарное количество взяток
        /// </summary>
        public int TotalBribes
        {
            get
            {
                return DataRoot.GetInt32("Stats.TotalBribes", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.TotalBribes", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает общее количество арестов
        /// </summary>
        public int TotalJails
        {
            get
            {
                return DataRoot.GetInt32("Stats.TotalJails", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.TotalJails", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает количество устроенных заговоров
        /// </summary>
        public int PlotsRemoved
        {
            get
            {
                return DataRoot.GetInt32("Stats.PlotsRemoved", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.PlotsRemoved", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает количество королевств после спасения от революции
        /// </summary>
        public int RedFactionsCount
        {
            get
            {
                return DataRoot.GetInt32("Stats.RedFactionsCount", 0);
            }

            set
            {
                // Each assignment also adds one to WarningsCount, whatever the value, so even
                // setting the count to its current value records a warning.
                DataRoot.SetInt32("Stats.RedFactionsCount", value);
                dirty = true;
                WarningsCount++;
            }
        }

        /// <summary>
        /// Получает или задает количество ворнингов
        /// </summary>
        public int WarningsCount
        {
            get
            {
                return DataRoot.GetInt32("Stats.WarningsCount", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.WarningsCount", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает количество заговоров, назначенных правителю.
        /// </summary>
        public int PlotsCount
        {
            get
            {
                return DataRoot.GetInt32("Stats.PlotsCount", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.PlotsCount", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает общее количество заговоров, назначаемых правителю.
        /// </summary>
        public int TotalPlotsCount
        {
            get
            {
                return DataRoot.GetInt32("Stats.TotalPlotsCount", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.TotalPlotsCount", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает или задает количество ответов "Да"
        /// </summary>
        public int YesAnswers
        {
            get
            {
                return DataRoot.GetInt32("Stats.YesAnswers", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.YesAnswers", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает количество ответов "Нет"
        /// </summary>
        public int NoAnswers
        {
            get
            {
                return DataRoot.GetInt32("Stats.NoAnswers", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.NoAnswers", value);

                // Adds exactly one to SayNo per assignment, regardless of how much the count
                // changed.
                AchievementProgress.IncreaseBy("SayNo", 1);

                dirty = true;
            }
        }

        /// <summary>
        /// Количество побед в войнах
        /// </summary>
        public int WarsVictored
        {
            get
            {
                return DataRoot.GetInt32("Stats.WarsVictored", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.WarsVictored", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Количество поражений в войнах
        /// </summary>
        public int WarsDefeated
        {
            get
            {
                return DataRoot.GetInt32("Stats.WarsDefeated", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.WarsDefeated", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Количество оплаченных охранников
        /// </summary>
        public int SecurityKilled
        {
            get
            {
                return DataRoot.GetInt32("Stats.SecurityKilled", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.SecurityKilled", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Количество избежанных покушений на смерть
        /// </summary>
        public int AttempAvoided
        {
            get
            {
                return DataRoot.GetInt32("Stats.AttempAvoided", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.AttempAvoided", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Число народных гуляний
        /// </summary>
        public int PopularPassions
        {
            get
            {
                return DataRoot.GetInt32("Stats.PopularPassions", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.PopularPassions", value);
                dirty = true;
            }
        }

        public int Plagues
        {
            get
            {
                return DataRoot.GetInt32("Stats.Plagues", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.Plagues", value);
                dirty = true;
            }
        }

        public int Cataclysms
        {
            get
            {
                return DataRoot.GetInt32("Stats.Cataclysms", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.Cataclysms", value);
                dirty = true;
            }
        }

        public int Catastrophies
        {
            // Derived only: reads both stored counters each time and has no key of its own.
            get { return Plagues + Cataclysms; }
        }

        /// <summary>
        /// Количество вышек на нефтяных месторождениях
        /// </summary>
        public int OilDerricks
        {
            get
            {
                return DataRoot.GetInt32("Stats.OilDerricks", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.OilDerricks", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Количество денег, заработанных на нефти
        /// </summary>
        public int MoneyFromOil
        {
            get
            {
                return DataRoot.GetInt32("Stats.MoneyFromOil", 0);
            }

            set
            {
                DataRoot.SetInt32("Stats.MoneyFromOil", value);
                dirty = true;
            }
        }

        /// <summary>
        /// Получает количесвто аудитории факции 
        /// </summary>
        public int GetAudienceCount(Faction faction)
        {
            // Per-faction keys embed faction.KeyName, for example
            // Stats.Factions.Instance.North.AudienceCount for a KeyName of North; two factions
            // with the same KeyName would share counters.
            return DataRoot.GetInt32(String.Format("Stats.Factions.Instance.{0}.AudienceCount", faction.KeyName), 0);
        }

        /// <summary>
        /// Задает количесвто аудитории факции
        /// </summary>
        public void SetAudienceCount(Faction faction, int value)
        {
            DataRoot.SetInt32(String.Format("Stats.Factions.Instance.{0}.AudienceCount", faction.KeyName), value);
            // Marks dirty on every call, like the other per-faction setters.
            dirty = true;
        }

        public int AllAudienceCount
        {
            get
            {
                // Sums the total audience counters, not the AudienceCount ones, over every faction
                // in Factions.Instance.All; with no factions the result is 0.
                int allAudience = 0;
                foreach (var faction in Factions.Instance.All)
                {
                    allAudience += GetTotalAudienceCount(faction);
                }

                return allAudience;
            }
        }

        /// <summary>
        /// Получает количество золота факции
        /// </summary>
        public int GetGoldCount(Faction faction)
        {
            return DataRoot.GetInt32(String.Format("Stats.Factions.Instance.{0}.GoldCount", faction.KeyName), 0);
        }

        /// <summary>
        /// Задает количество золота факции
        /// </summary>
        public void SetGoldCount(Faction faction, int value)
        {
            DataRoot.SetInt32(String.Format("Stats.Factions.Instance.{0}.GoldCount", faction.KeyName), value);
            dirty = true;
        }

        public int GoldCrossGained
        {
            get
            {
                // Sum of GetGoldCount over all factions, recomputed from the tree on each access.
                int count = 0;
                foreach (var faction in Factions.Instance.All)
                {
                    count += GetGoldCount(faction);
                }

                return count;
            }
        }

        /// <summary>
        /// Получает общее количество аудитории факции за всю сессию 
        /// </summary>
        public int GetTotalAudienceCount(Faction faction)
        {
            return DataRoot.GetInt32(String.Format("Stats.Factions.Instance.{0}.TotalAudienceCount", faction.KeyName), 0);
        }

        /// <summary>
        /// Задает общее количество аудитории факции за сессию
        /// </summary>
        public void SetTotalAudienceCount(Faction faction, int value)
        {
            DataRoot.SetInt32(String.Format("Stats.Factions.Instance.{0}.TotalAudienceCount", faction.KeyName), value);
            dirty = true;
        }

        /// <summary>
        /// Получает значение бы ли вечевой Золотым за всю сессию.
        /// </summary>
        public bool GetWasGold(Faction faction)
        {
            // These flags use Stats.{KeyName}.WasGold and WasRed, outside the
            // Stats.Factions.Instance branch used by the counters above.
            return DataRoot.GetBoolean(String.Format("Stats.{0}.WasGold", faction.KeyName), false);
        }
        /// <summary>
        /// Получает значение бы ли вечевой Красным за всю сессию.
        /// </summary>
        public bool GetWasRed(Faction faction)
        {
            return DataRoot.GetBoolean(String.Format("Stats.{0}.WasRed", faction.KeyName), false);
        }

        /// <summary>
        /// Устанавливает значение Золотым за всю сессию.
        /// </summary>
        public void SetWasGold(Faction faction)
        {
            // Checked before the write so the AllGold achievement advances only the first time a
            // faction is marked; repeated calls still rewrite true and mark dirty.
            if (GetWasGold(faction) == false)
            {
                AchievementProgress.IncreaseBy("AllGold", 1);
            }

            DataRoot.SetBoolean(String.Format("Stats.{0}.WasGold", faction.KeyName), true);
            dirty = true;
        }
        /// <summary>
        /// Устанавливает значение Красным за всю сессию.
        /// </summary>
        public void SetWasRed(Faction faction)
        {
            // Same first-time check as SetWasGold, advancing this flag's achievement once per
            // faction.
            if (GetWasRed(faction) == false)
            {
                AchievementProgress.IncreaseBy("Hitler", 1);
            }

            DataRoot.SetBoolean(String.Format("Stats.{0}.WasRed", faction.KeyName), true);
            dirty = true;
        }
        #endregion

        #region Settings
        /// <summary>
        /// Rated flag
        /// </summary>
        public bool IsApplicationRated
        {
            get
            {
                return DataRoot.GetBoolean("Game.IsRated", false);
            }
            set
            {
                // Marks dirty only when the stored flag differs from the new value; the write
                // happens whenever dirty is true.
                dirty = dirty || (IsApplicationRated != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Game.IsRated", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current game language
        /// </summary>
        public string Language
        {
            get
            {
                // On first read with nothing stored, picks ru-RU when the system language is
                // Russian and en-US otherwise, then stores that choice and marks dirty so the next
                // save keeps it.
                if(_language == null){
                    _language = DataRoot.GetString("Game.Language", null);
                    if (_language == null){
                        if (Application.systemLanguage == SystemLanguage.Russian){
                            _language = "ru-RU";
                        }
                        else{
                            _language = "en-US";
                        }

                        dirty = true;
                        DataRoot.SetString("Game.Language", _language);
                    }
                }

                return _language;
            }
            set
            {
                // Compares with the cached field, which is null until the getter has run, so an
                // assignment before any read always counts as a change.
                dirty = dirty || (_language != value);
                if(dirty){
                    _language = value;
                    DataRoot.SetString("Game.Language", value);
                }
            }
        }
        #endregion


        #region InGame
        /// <summary>
        /// UTC stamp at first start
        /// </summary>
        public long FirstStartTimeStamp
        {
            get
            {
                long fst = DataRoot.GetInt64("Player.FirstStartTimeStamp", 0);
                // Zero means no stamp yet; the first read stores the current UTC ticks, so the
                // stamp records the first time anything reads this property.
                if (fst == 0)
                {
                    fst = DateTime.UtcNow.Ticks;
                    DataRoot.SetInt64("Player.FirstStartTimeStamp", fst);
                    dirty = true;
                }

                return fst;
            }
        }

        public long InGameTicks
        {
            get
            {
                // Raw tick count kept in the tree; the setter stores any value given, with no
                // range check.
                return DataRoot.GetInt64("Player.InGameTicks", 0);
            }

            set
            {
                DataRoot.SetInt64("Player.InGameTicks", value);
                dirty = true;
            }
        }
        #endregion

        #region GUI
        /// <summary>
        /// Флаг включенности музыки
        /// </summary>
        public bool MusicEnabled
        {
            get
            {
                return DataRoot.GetBoolean("Player.MusicEnabled", true);
            }
            set
            {
                // Sound and tutorial flags default to true; each setter marks dirty only when the
                // value differs from what is stored.
                dirty |= (MusicEnabled != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.MusicEnabled", value);
                }
            }
        }

        /// <summary>
        /// Sfx toggle state
        /// </summary>
        public bool SfxEnabled
        {
            get
            {
                // The stored key is Player.SxfEnabled; changing the string would make saved
                // settings read back as the default.
                return DataRoot.GetBoolean("Player.SxfEnabled", true);
            }
            set
            {
                dirty |= (SfxEnabled != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.SxfEnabled", value);
                }
            }
        }

        /// <summary>
        /// Main tutorial flag
        /// </summary>
        public bool IsMainTutorial
        {
            get
            {
                // Starts true on a new tree; the same read, compare and write pattern repeats for
                // every tutorial flag below.
                return DataRoot.GetBoolean("Player.IsMainTutorial", true);
            }
            set
            {
                dirty |= (IsMainTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsMainTutorial", value);
                }
            }
        }

        /// <summary>
        /// Question tutorial flag
        /// </summary>
        public bool IsQuestionTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsQuestionTutorial", true);
            }
            set
            {
                dirty |= (IsQuestionTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsQuestionTutorial", value);
                }
            }
        }

        /// <summary>
        /// Report tutorial flag
        /// </summary>
        public bool IsReportTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsReportTutorial", true);
            }
            set
            {
                dirty |= (IsReportTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsReportTutorial", value);
                }
            }
        }

        /// <summary>
        /// Audience 2 tuto
        /// </summary>
        public bool IsSecondAudienceTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsSecondAudienceTutorial", true);
            }
            set
            {
                dirty |= (IsSecondAudienceTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsSecondAudienceTutorial", value);
                }
            }
        }

        /// <summary>
        /// Consul tuto
        /// </summary>
        public bool IsConsulTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsConsulTutorial", true);
            }
            set
            {
                dirty |= (IsConsulTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsConsulTutorial", value);
                }
            }
        }

        /// <summary>
        /// Gold cross tuto
        /// </summary>
        public bool IsGoldCrossTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsGoldCrossTutorial", true);
            }
            set
            {
                dirty |= (IsGoldCrossTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsGoldCrossTutorial", value);
                }
            }
        }

        /// <summary>
        /// Warning tuto
        /// </summary>
        public bool IsWarningTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsWarningTutorial", true);
            }
            set
            {
                dirty |= (IsWarningTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsWarningTutorial", value);
                }
            }
        }

        /// <summary>
        /// Plot tuto
        /// </summary>
        public bool IsPlotTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsPlotTutorial", true);
            }
            set
            {
                dirty |= (IsPlotTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsPlotTutorial", value);
                }
            }
        }

        /// <summary>
        /// Jail tuto
        /// </summary>
        public bool IsJailTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsJailTutorial", true);
            }
            set
            {
                dirty |= (IsJailTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsJailTutorial", value);
                }
            }
        }

        /// <summary>
        /// Quest tuto
        /// </summary>
        public bool IsQuestTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsQuestTutorial", true);
            }
            set
            {
                dirty |= (IsQuestTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsQuestTutorial", value);
                }
            }
        }

        /// <summary>
        /// Overflow tuto
        /// </summary>
        public bool IsOverflowTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.IsOverflowTutorial", true);
            }
            set
            {
                dirty |= (IsOverflowTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.IsOverflowTutorial", value);
                }
            }
        }

        /// <summary>
        /// YouCanEarn tuto
        /// </summary>
        public bool YouCanEarnTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.YouCanEarnTutorial", true);
            }
            set
            {
                dirty |= (YouCanEarnTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.YouCanEarnTutorial", value);
                }
            }
        }

        /// <summary>
        /// Attempt tuto
        /// </summary>
        public bool AttemptTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.AttemptTutorial", true);
            }
            set
            {
                dirty |= (AttemptTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.AttemptTutorial", value);
                }
            }
        }

        /// <summary>
        /// EndAttempt tuto
        /// </summary>
        public bool EndAttemptTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.EndAttemptTutorial", true);
            }
            set
            {
                dirty |= (EndAttemptTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.EndAttemptTutorial", value);
                }
            }
        }

        /// <summary>
        /// BuySecurity tuto
        /// </summary>
        public bool BuySecurityTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.BuySecurityTutorial", true);
            }
            set
            {
                dirty |= (BuySecurityTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.BuySecurityTutorial", value);
                }
            }
        }

        /// <summary>
        /// Passion tuto
        /// </summary>
        public bool PassionTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.PassionTutorial", true);
            }
            set
            {
                dirty |= (PassionTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.PassionTutorial", value);
                }
            }
        }

        /// <summary>
        /// War tuto
        /// </summary>
        public bool WarTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.WarTutorial", true);
            }
            set
            {
                dirty |= (WarTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.WarTutorial", value);
                }
            }
        }

        /// <summary>
        /// Диалоговое окно о месторождении нефти
        /// </summary>
        public bool OilTutorial
        {
            get
            {
                // Oil and cataclysm dialog flags use the same true default and dirty check as the
                // tutorial flags above.
                return DataRoot.GetBoolean("Player.OilTutorial", true);
            }
            set
            {
                dirty |= (OilTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.OilTutorial", value);
                }
            }
        }

        /// <summary>
        /// Диалоговое окно об обновление нефтяного месторождения
        /// </summary>
        public bool OilUpdateTutorial
        {
            get
            {
                return DataRoot.GetBoolean("Player.OilUpdateTutorial", true);
            }
            set
            {
                dirty |= (OilUpdateTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.OilUpdateTutorial", value);
                }
            }
        }

        /// <summary>
        /// Диалоговое окно об обработке катастрофы на месторождении нефти
        /// </summary>
        public bool CataclysmTutorial
        {
            get
            {
                // Last flag of the group; like the others it writes to the tree only while dirty
                // is true.
                return DataRoot.GetBoolean("Player.CataclysmTutorial", true);
            }
            set
            {
                dirty |= (CataclysmTutorial != value);
                if (dirty)
                {
                    DataRoot.SetBoolean("Player.CataclysmTutorial", value);
                }
            }
        }
        #endregion
    }
}
