/*
 * Optional scenario settings; ScenarioManager applies each one only when it is non-null.
 */
using System;

public class Scenario {
	public int? StartingMoney;
	public int[] StartingReputation;
	public Action OnStart;
}
