/*
 * Checks that the Events singleton calls a listener once per event even when it was added twice,
 * skips events of another type, and stops calling it once removed.
 */
using Xunit;

public class EventsTests
{
    [Fact]
    public void AListenerGetsItsEventsUntilRemoved()
    {
        var got = 0;
        Events.EventDelegate<MoneyChangedEvent> listener = e => got += e.Money;
        Events.Instance.AddListener(listener);
        Events.Instance.AddListener(listener);
        Events.Instance.Raise(new MoneyChangedEvent(5));
        Events.Instance.Raise(new TurnsChangedEvent(7));
        Events.Instance.RemoveListener(listener);
        Events.Instance.Raise(new MoneyChangedEvent(5));
        Assert.Equal(5, got);
    }
}
