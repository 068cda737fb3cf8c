using System;
using UnityEngine;

// The loading cover; shown longer than its wait limit, it hides and calls closeCallback
public class LoadingTopPanel : MonoBehaviour
{
	public Action closeCallback;
	public float waitLimit = 30.0f;
	float shownTime;

	void OnEnable()
	{
		shownTime = 0.0f;
	}

	void Update()
	{
		shownTime += Time.deltaTime;
		if (shownTime > waitLimit)
		{
			gameObject.SetActive(false);
			if (closeCallback != null)
			{
				closeCallback();
			}
		}
	}
}
