/*
 * Holds the values of one play-through: money, turns, flags, removed questions, marks and oil
 * progress, with the shared session in Current. Assigning State stores a Clone of the session,
 * including copies of the Factions and GlobalEvents singletons, as the state's LastSessionData.
 * Save writes that state, or deletes the file when State is null. Load reads the state back, makes
 * the stored snapshot Current, hands its factions and events back to the singletons and opens
 * Gameplay. Serialize and Deserialize must read and write fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alpha;
using FenraNia;
using uxLib;
using uxLib.Purchasing;

public class GameSession : ISerializable
{
    public const string FILE_NAME = "session";

    private GameState _state;

    public bool NeedToTurnsUp;
    public bool SecurityBought;
    public Faction LastAudienceFaction;

    private Factions _factionsState;
    private GlobalEvents _globalEvents;

    public int OilBuildProgress;

    /// <summary>
    /// A value of -1 means not yet set. The getter replaces it with the starting money on first
    /// read.
    /// </summary>
    private int _money = -1;
    public int Money
    {
        get
        {
            if (_money == -1)
            {
                _money = GameConst.STARTING_MONEY;
            }
            return _money;
        }
        set
        {
            // The change event is raised before the new value is stored, and it is raised even
            // when the value is the same.
            Events.Instance.Raise(new MoneyChangedEvent(value));
            // Only decreases count as spending. Going from 500 to 350 adds 150 to both spend
            // totals. If the -1 sentinel has not been replaced yet, setting any non-negative value
            // records no spending.
            if (_money > value)
            {
                int difference = _money - value;
                Alpha.Player.RealPlayer.MoneySpend += difference;
                Alpha.Player.RealPlayer.TotalMoneySpend += difference;
            }
            _money = value;
        }
    }

    /// <summary>
    /// A value of -1 means not yet set, and the getter turns it into turn 1.
    /// </summary>
    private int _turns = -1;
    public int Turns
    {
        get
        {
            if (_turns == -1)
            {
                _turns = 1;
            }

            return _turns;
        }
        set
        {
            Events.Instance.Raise(new TurnsChangedEvent(value));
            _turns = value;
        }
    }
    public GameState State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            if (_state != null)
            {
                // Each assignment takes a fresh snapshot of the session and of the current faction
                // and event singletons, so later changes do not reach the stored state until State
                // is assigned again.
                _state.LastSessionData = Clone();
            }
        }
    }

    public void Save()
    {
        if (_state == null)
        {
            Storage.Delete(FILE_NAME);
            return;
        }
        Storage.Save(_state, FILE_NAME);
    }

    public void Load()
    {
        if (Storage.FileExists(FILE_NAME))
        {
            _state = new GameState();
            // If the first read fails or has no session snapshot, it is retried with the extra
            // true argument. If that also fails, the game falls back to the main menu.
            if (!Storage.Load(_state, FILE_NAME) || _state.LastSessionData == null)
            {
                _state = new GameState();
                if (!Storage.Load(_state, FILE_NAME, true) || _state.LastSessionData == null)
                {
                    _state = new GameState();
                    SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
                    return;
                }
            }
            Current = _state.LastSessionData;
            Current._state = _state;
            // The snapshot is detached from the state, and its factions and events become the live
            // singletons. The fields are cleared so the session does not keep a second reference
            // to them.
            _state.LastSessionData = null;
            Factions.Instance = Current._factionsState;
            GlobalEvents.Instance = Current._globalEvents;
            Current._factionsState = null;
            Current._globalEvents = null;
            SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
        }
        else
        {
            SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
        }
    }

    public void Serialize(BinaryWriter writer)
    {
        // The format tag is written first. Deserialize stops reading if the tag differs.
        writer.Write("1.5.5");
        // The raw fields are written, so a -1 sentinel survives a round trip and the getters fill
        // in the default later.
        writer.Write(_money);
        writer.Write(_turns);
        writer.Write(NeedToTurnsUp);
        writer.Write(SecurityBought);
        if (LastAudienceFaction == null)
        {
            // -1 stands for no faction. Otherwise the faction's Id is written and later used as an
            // index into the factions list.
            writer.Write(-1);
        }
        else
        {
            writer.Write(LastAudienceFaction.Id);
        }
        writer.Write(RemovedQuestions.Count);
        foreach (int j in RemovedQuestions)
        {
            writer.Write(j);
        }
        writer.Write(Marks.Count);
        foreach (string mark in Marks)
        {
            writer.Write(mark);
        }
        // Writes the faction and event snapshots held in this session's fields, which Clone and
        // Deserialize fill.
        _factionsState.Serialize(writer);
        _globalEvents.Serialize(writer);
        writer.Write(OilLastPayment);
        writer.Write(OilBuildProgress);
    }

    public int OilLastPayment = -1;

    public void Deserialize(BinaryReader reader)
    {
        if (reader.ReadString() != "1.5.5")
        {
            return;
        }
        _money = reader.ReadInt32();
        _turns = reader.ReadInt32();
        NeedToTurnsUp = reader.ReadBoolean();
        SecurityBought = reader.ReadBoolean();
        var factionId = reader.ReadInt32();
        var questionsCount = reader.ReadInt32();
        for (var j = 0;j < questionsCount;j++)
        {
            RemovedQuestions.Add(reader.ReadInt32());
        }
        var marksCount = reader.ReadInt32();
        for (var j = 0;j < marksCount;j++)
        {
            Marks.Add(reader.ReadString());
        }
        _factionsState = new Factions(reader);
        _globalEvents = new GlobalEvents(reader);
        // The faction is resolved only after the factions have been read, because the id is stored
        // before them in the stream.
        if (factionId >= 0)
        {
            LastAudienceFaction = _factionsState.All[factionId];
        }
        OilLastPayment = reader.ReadInt32();
        OilBuildProgress = reader.ReadInt32();
    }

    /// <summary>
    /// The lists are copied into new lists, while LastAudienceFaction is shared by reference.
    /// Factions and events are cloned from the live singletons, not from this session's own fields.
    /// </summary>
    public GameSession Clone()
    {
        return new GameSession
                   {
                       _money = _money,
                       _turns = _turns,
                       NeedToTurnsUp = NeedToTurnsUp,
                       SecurityBought = SecurityBought,
                       LastAudienceFaction = LastAudienceFaction,
                       RemovedQuestions = RemovedQuestions.Select(i => i).ToList(),
                       Marks = Marks.Select(i => i).ToList(),
                       _factionsState = Factions.Instance.Clone(),
                       _globalEvents = GlobalEvents.Instance.Clone(),
                       OilLastPayment = OilLastPayment,
                       OilBuildProgress = OilBuildProgress
                   };
    }

    public GameSession()
    {
    }

    public GameSession(BinaryReader reader)
    {
        Deserialize(reader);
    }

    public static GameSession Current;

    public List<int> RemovedQuestions = new List<int>();

    public List<string> Marks = new List<string>();
}
