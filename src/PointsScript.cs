using UnityEngine;
using System.Collections;

public class PointsScript : MonoBehaviour
{
	IEnumerator DisplayScore(int points)							// show the points, drift up, then go
	{
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		textMesh.text = points.ToString();							// show the number
		textMesh.Commit();
		float startTime = Time.time;
		while(Time.time < startTime + 1)							// for about a second
		{
			transform.position += new Vector3(0, Time.deltaTime, 0);	// drift up
			yield return null;
		}
		Destroy(gameObject);
	}
}
