/*
 * On touch-up, logs eventKey to metrics, attaching param only when it is neither null nor empty.
 */
using System;
using UnityEngine;

public class BBLogEventAction : MonoBehaviour
{
	public String param;
	public String eventKey = "button_metric";

	void doTouchUp()
	{
		if(string.IsNullOrEmpty(param))
		{
			BBMetricsController.logEvent(eventKey);
		}
		else
		{
			BBMetricsController.logEvent(eventKey, param);
		}
	}
}
