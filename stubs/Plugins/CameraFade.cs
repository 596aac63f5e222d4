// Stand-in for the CameraFade plugin: a full-screen overlay whose alpha moves over a duration after a
// delay, then calls back once. It lives on its own scene object, made on first use; nothing is drawn.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	public Color color;
	public float alpha;
	bool fadeIn;
	float duration, delay, elapsed;
	Action onFinish;

	public static CameraFade Instance { get { return instance; } }

	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration)
	{
		StartAlphaFade(newScreenOverlayColor, isFadeIn, fadeDuration, 0, null);
	}

	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFadeFinish)
	{
		if (!instance) instance = new GameObject("CameraFade").AddComponent<CameraFade>();
		instance.color = newScreenOverlayColor;
		instance.fadeIn = isFadeIn;
		instance.alpha = isFadeIn ? 1 : 0;
		instance.duration = fadeDuration;
		instance.delay = fadeDelay;
		instance.elapsed = 0;
		instance.onFinish = onFadeFinish;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float t = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1;
		alpha = fadeIn ? 1 - t : t;
		if (t >= 1 && onFinish != null)
		{
			Action finished = onFinish;
			onFinish = null;
			finished();
		}
	}
}
