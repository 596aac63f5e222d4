// Stand-in for the Kongregate game portal's statistics service: keeps each submitted value and logs it.
using System.Collections.Generic;
using UnityEngine;

public static class KongregateBridge
{
	public static readonly Dictionary<string, List<int>> Submitted = new Dictionary<string, List<int>>();

	public static void SubmitData(string statName, int value)
	{
		if (!Submitted.ContainsKey(statName)) Submitted[statName] = new List<int>();
		Submitted[statName].Add(value);
		Debug.Log("Kongregate stat " + statName + ": " + value);
	}
}
