using UnityEngine;

// Stands in for an analytics service: each event becomes one log line.
public static class BBMetricsController {

	public static void logEvent(string eventKey) {
		Debug.Log("metrics event: " + eventKey);
	}

	public static void logEvent(string eventKey, string param) {
		Debug.Log("metrics event: " + eventKey + " (" + param + ")");
	}
}
