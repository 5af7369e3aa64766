using UnityEngine;

/// <summary>
/// On press a button plays the default sound and dips for a moment.
/// </summary>
public class DORMEZOButtonPressedAnimSc : MonoBehaviour
{
	static AudioClip _defaultSound;

	AudioSource _audio;
	Vector3 _scale;

	public static void SetDefaultSound(AudioClip clip)
	{
		_defaultSound = clip;
	}

	void Start()
	{
		_audio = gameObject.AddComponent<AudioSource>();
		_scale = transform.localScale;
	}

	void OnMouseDown()
	{
		_audio.clip = _defaultSound;
		_audio.Play();

		LeanTween.cancel(gameObject);
		transform.localScale = _scale;
		LeanTween.scale(gameObject, _scale * 0.9f, 0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => LeanTween.scale(gameObject, _scale, 0.1f));
	}
}
