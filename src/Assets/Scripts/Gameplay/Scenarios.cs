/// <summary>
/// Builds preset scenarios; each property read returns a new Scenario, so changing one never
/// affects the next read.
/// </summary>
public static class Scenarios {
	public static Scenario StartWithWar {
		get {
			return new Scenario {
				StartingMoney = 3000000,
				StartingReputation = new int[] {
					10,
					5,
					15,
					10,
					10,
					10
				},
				OnStart = delegate {
					// Runs through ScenarioManager after the 3,000,000 money and the six
					// reputations are already set.
					GameSession.Current.NeedToTurnsUp = true;
					Gameplay.Instance.StartWar();
				}
			};
		}
	}
}
