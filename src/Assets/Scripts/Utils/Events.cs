/*
 * Type-keyed publish/subscribe hub, plus the event payload classes passed through it. Listeners
 * register a typed handler for one GameEvent subclass. Events wraps that handler in an untyped
 * delegate and keeps one combined multicast delegate per event type; Raise invokes the delegate
 * matching the event's runtime type. A shared instance is created on first access to Instance.
 */
using System.Collections.Generic;
using System;

public class ConsulChangedEvent : GameEvent 
{
	public int Left;
	
	public ConsulChangedEvent(int left)
	{
		Left = left;
	}
}
#region GameEvent
public class GameEvent{}
public class Events {
    //framework classes
	public delegate void EventDelegate<T>(T e) where T : GameEvent;
    delegate void EventDelegate(GameEvent e);

    Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
    /// <summary>
    /// Maps each caller's handler to its wrapper, so RemoveListener can subtract the exact delegate
    /// that AddListener combined.
    /// </summary>
    Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();

    //singleton instance
    private static Events _instanceInternal = null;
    public static Events Instance
    {
        get
        {
            if (_instanceInternal == null)
            {
                _instanceInternal = new Events();
            }
            return _instanceInternal;
        }
    }

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {		
        // Registering the same handler twice is a no-op, so a handler is never called twice for
        // one Raise.
        if (delegateLookup.ContainsKey(del))
        {
            return;
        }

        // The cast cannot fail through Raise, which picks delegates by e.GetType() and so passes
        // only T instances to this wrapper.
        EventDelegate newDel = (e) => { del((T)e); };
        delegateLookup[del] = newDel;

        EventDelegate tempDel;
        if (delegates.TryGetValue(typeof(T), out tempDel))
        {
            delegates[typeof(T)] = tempDel += newDel;
        }
        else
        {
            delegates[typeof(T)] = newDel;
        }
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDelegate;
        if (delegateLookup.TryGetValue(del, out internalDelegate))
        {
            EventDelegate tempDel;
            if (delegates.TryGetValue(typeof(T), out tempDel))
            {
                tempDel -= internalDelegate;
                // Drops the key once the last handler for that type is removed.
                if (tempDel == null)
                {
                    delegates.Remove(typeof(T));
                }
                else
                {
                    delegates[typeof(T)] = tempDel;
                }
            }

            delegateLookup.Remove(del);
        }
    }

    public void Raise(GameEvent e)
    {
        EventDelegate del;
        // Lookup is by exact runtime type: a handler registered for GameEvent does not receive a
        // MoneyChangedEvent.
        if (delegates.TryGetValue(e.GetType(), out del))
        {
            del.Invoke(e);
        }
    }
}

#endregion
#region Events - custom user classes
public class FeeChangedEvent : GameEvent
{
	public int Fee;
	
	public FeeChangedEvent (int fee)
	{
		Fee = fee;
	}
}

public class MoneyChangedEvent : GameEvent
{
	public int Money;
	
	public MoneyChangedEvent (int money)
	{
		Money = money;
	}
}

public class SplashLoadedEvent : GameEvent
{

}

public class TimerWarningEvent : GameEvent
{
	public int SecondsLeft;
	
	public TimerWarningEvent (int secondsLeft)
	{
		SecondsLeft = secondsLeft;
	}
}

public class TurnsChangedEvent : GameEvent
{
	public int Turns;
	
	public TurnsChangedEvent (int turns)
	{
		Turns = turns;
	}
	

}

#endregion
