// Stand-in for the NGUI widgets the game uses: they hold their values, nothing is drawn and tweens jump to their end.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIPanel : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UITweener : MonoBehaviour
{
	public float tweenFactor;

	public void ResetToBeginning()
	{
		tweenFactor = 0;
	}

	public void PlayForward()
	{
		tweenFactor = 1;
	}

	public void PlayReverse()
	{
		tweenFactor = 0;
	}
}
