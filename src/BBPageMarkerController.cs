using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of page dots (copies of markerPrefab, each with a BBPageMarker), one per page, centred
/// on this object; the dot of markerIndex (counted from 1) is marked.
/// </summary>
public class BBPageMarkerController : MonoBehaviour
{
	public int markerIndex;
	public int pageCount;
	public GameObject markerPrefab;
	public float markerSpacing = 20f;

	private List<BBPageMarker> markers = new List<BBPageMarker>();

	public void updateMarker()
	{
		while(markers.Count < pageCount)
		{
			GameObject marker = (GameObject)Instantiate(markerPrefab);
			marker.transform.parent = transform;
			markers.Add(marker.GetComponent<BBPageMarker>());
		}
		float left = -(pageCount - 1) * markerSpacing / 2f;
		for(int i = 0; i < markers.Count; i++)
		{
			markers[i].gameObject.SetActive(i < pageCount);
			if(i >= pageCount)
			{
				continue;
			}
			markers[i].transform.localPosition = new Vector3(left + i * markerSpacing, 0f, 0f);
			markers[i].setIsMarker(i + 1 == markerIndex);
		}
	}
}
