// Stand-in for Mobile Movie Texture: there is no video decoder, so a played movie finishes on the next frame.
using System.Collections;
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public bool AbsolutePath;
		public string Path;

		public delegate void OnFinished(MobileMovieTexture sender);
		public event OnFinished onFinished;

		public void Play()
		{
			Debug.Log("Movie: " + Path);
			StartCoroutine(Finish());
		}

		IEnumerator Finish()
		{
			yield return null;
			onFinished?.Invoke(this);
		}
	}
}
