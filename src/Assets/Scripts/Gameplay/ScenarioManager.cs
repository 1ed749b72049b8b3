/// <summary>
/// Applies a Scenario's non-null settings in a fixed order (money, then reputations, then OnStart),
/// so OnStart already sees both applied.
/// </summary>
public static class ScenarioManager {
	public static void StartScenario(Scenario scenario) {
		if(scenario.StartingMoney != null) {
			GameSession.Current.Money = (int)scenario.StartingMoney;
		}
		if(scenario.StartingReputation != null) {
			for(int i = 0; i < Factions.ORDER.Length; i++) {
				// StartingReputation needs at least Factions.ORDER.Length entries; entry i goes to
				// Factions.Instance.All[i].
				Factions.Instance.All[i].Reputation = scenario.StartingReputation[i];
			}
		}
		if(scenario.OnStart != null) {
			scenario.OnStart.Invoke();
		}
	}
}
