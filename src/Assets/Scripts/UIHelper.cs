/*
 * Restarts every UITweener from its beginning, playing forward or in reverse, on an object and,
 * with includeChildren, on its descendants too.
 */
using UnityEngine;

public static class UIHelper
{
	public static void ResetForwardTweener(GameObject target, bool includeChildren)
	{
		foreach (UITweener tweener in Tweeners(target, includeChildren))
		{
			tweener.ResetToBeginning();
			tweener.PlayForward();
		}
	}

	public static void ResetReverseTweener(GameObject target, bool includeChildren)
	{
		foreach (UITweener tweener in Tweeners(target, includeChildren))
		{
			tweener.ResetToBeginning();
			tweener.PlayReverse();
		}
	}

	static UITweener[] Tweeners(GameObject target, bool includeChildren)
	{
		// GetComponentsInChildren includes the object itself, so with includeChildren false only
		// the object's own tweeners pass.
		return System.Array.FindAll(target.GetComponentsInChildren<UITweener>(), t => includeChildren || t.gameObject == target);
	}
}
