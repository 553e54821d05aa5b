/*
 * Provides the shared base for a note object. Awake caches the main sprite and the optional Flash
 * and Near child layers, and Init resets them so a pooled object can be reused. Subclasses run
 * coroutines that compare player.AudioTime against beatTime and activeTime to drive fading, sizing
 * and depth. Each Judge method sets judged, records one outcome in result and plays a flash
 * animation. Once judged is set, the fade loops stop and the flash layer no longer follows alpha.
 * SetTime, player and result must be assigned before the coroutines start, because almost every
 * update reads them.
 */
using System;
using UnityEngine;
using System.Collections;

public abstract class Beat : TouchButton
{
	protected const float BEAT_SCALE = 1.6f;

	/// <summary>
	/// Audio time at which the note is meant to be hit. activeTime is the moment the pop-out None
	/// fade resumes and the size pulsing starts.
	/// </summary>
	protected float beatTime;
	protected float activeTime;
	protected bool judged;
	protected bool critical = false;

	protected GameResult result;
	protected BasicPlayer player;

	protected exSprite sprite;
	protected exSprite flashLayer;
	protected exSprite nearLayer;

	protected exAtlas origAtlas;
	protected exAtlas origNearAtlas;

	abstract public void Free();

	protected virtual void Awake()
	{
		sprite = GetComponent<exSprite> ();
		origAtlas = sprite.atlas;

		Transform tr = transform.Find ("Flash");
		if (tr != null) {
			flashLayer = tr.GetComponent<exSprite> ();
		}

		tr = transform.Find ("Near");
		if (tr != null) {
			nearLayer = tr.GetComponent<exSprite> ();
			origNearAtlas = nearLayer.atlas;
		}
	}

	/// <summary>
	/// flashLayer is used here without a null check, so a Flash child is required; the Near child
	/// is optional.
	/// </summary>
	protected void Init()
	{
		judged = false;
		critical = false;

		flashLayer.transform.localPosition = new Vector3 (0, 0, -2);
		flashLayer.spanim.SetFrame ("BeatFlash", 0);

		if (nearLayer != null) {
			nearLayer.transform.localPosition = new Vector3 (0, 0, -1);
			nearLayer.transform.localRotation = Quaternion.identity;
			nearLayer.SetSprite (origNearAtlas,
				origNearAtlas.GetIndexByName ("near_add"), false);
			nearLayer.color = Color.black;
			nearLayer.gameObject.SetActive (false);
		}

		// With click sound Off, the AudioSource on the note is disabled as well.
		if (audio != null && PlayerRecord.clickSound == ClickSoundOption.Off) {
			audio.enabled = false;
		}

		SetBeatSize (1f);
	}

	protected float AudioTime()
	{
		return player.AudioTime ();
	}

	protected void JudgeCritical()
	{
		judged = true;
		critical = true;

		result.AddCritical ();
		flashLayer.gameObject.SetActive (true);
		flashLayer.scale = Vector2.one * BEAT_SCALE;
		flashLayer.spanim.Play ("JudgePerfect");
	}

	protected void JudgePerfect()
	{
		judged = true;
		critical = false;

		result.AddPerfect ();
		flashLayer.gameObject.SetActive (true);
		flashLayer.scale = Vector2.one * BEAT_SCALE;
		flashLayer.spanim.Play ("JudgePerfect");
	}

	protected void JudgeGood()
	{
		judged = true;
		critical = false;

		result.AddGood ();
		flashLayer.gameObject.SetActive (true);
		flashLayer.scale = Vector2.one * BEAT_SCALE;
		flashLayer.spanim.Play ("JudgeGood");
	}

	protected void JudgeBad()
	{
		judged = true;
		critical = false;

		result.AddBad ();
		flashLayer.gameObject.SetActive (true);
		flashLayer.scale = Vector2.one * BEAT_SCALE;
		flashLayer.spanim.Play ("JudgeBad");
	}

	protected void JudgeMiss()
	{
		judged = true;
		critical = false;

		result.AddMiss ();
		flashLayer.gameObject.SetActive (true);
		flashLayer.scale = Vector2.one * BEAT_SCALE;
		flashLayer.spanim.Play ("JudgeMiss");
	}

	public void SetTime(float bt, float at)
	{
		beatTime = bt;
		activeTime = at;
	}

	/// <summary>
	/// With pop-out None, the note fades to half alpha, waits until activeTime, then fades to full.
	/// Every other option fades straight to full and ends. At FadeIn's default rate of 2 per
	/// second, reaching 0.5 takes about 0.25 s.
	/// </summary>
	protected virtual IEnumerator EmergeCoroutine()
	{
		alpha = 0;

		float target = 1f;
		if (PlayerRecord.popOut == PopOutOption.None) {
			target = 0.5f;
		}

		while (alpha < target && !judged) {
			yield return null;
			// While paused the frame still yields, so the loop simply waits without fading.
			if (!player.paused) {
				FadeIn();
			}
		}

		if (PlayerRecord.popOut != PopOutOption.None) {
			yield break;
		}

		while (AudioTime() < activeTime) {
			if (judged) {
				yield break;
			}
			yield return null;
		}

		while (alpha < 1 && !judged) {
			if (!player.paused) {
				FadeIn();
			}
			yield return null;
		}
	}

	protected virtual IEnumerator AppearanceCoroutine() {
		yield break;
	}

	protected virtual IEnumerator JudgementCoroutine() {
		yield break;
	}

	/// <summary>
	/// Only the main sprite's animation is paused; the flash and near layers keep playing.
	/// </summary>
	public virtual void Pause()
	{
		if (sprite.spanim != null && sprite.spanim.IsPlaying ()) {
			sprite.spanim.Pause ();
		}
	}

	public virtual void Resume()
	{
		if (sprite.spanim != null && sprite.spanim.IsPaused ()) {
			sprite.spanim.Resume ();
		}
	}

	/// <summary>
	/// Gives a 50 ms vibration as the hit cue. If vibration is unavailable, the click option is set
	/// to Off, so every later call returns at once.
	/// </summary>
	protected void PlayHitSound()
	{
		if (PlayerRecord.clickSound == ClickSoundOption.Off) {
			return;
		}
		if (AndroidHelper.vibrateAvailable) {
			AndroidHelper.Vibrate (50L);
		} else {
			PlayerRecord.clickSound = ClickSoundOption.Off;
		}
	}

	protected void StopHitSound()
	{
		if (PlayerRecord.clickSound == ClickSoundOption.Off) {
			return;
		}
		if (AndroidHelper.vibrateAvailable) {
			AndroidHelper.Vibrate (66L);
		} else {
			PlayerRecord.clickSound = ClickSoundOption.Off;
		}
	}

	protected void SetBeatSize(float scale)
	{
		// All layers share one scale so the flash and near glow stay over the note. A scale of 1
		// gives 1.6.
		sprite.scale = Vector2.one * BEAT_SCALE * scale;
		flashLayer.scale = sprite.scale;
		if (nearLayer != null) {
			nearLayer.scale = sprite.scale;
		}
	}

	/// <summary>
	/// With Grouped, ss grows from 0.5 at activeTime minus 0.3 s to 1.5 at activeTime plus 0.3 s.
	/// The Min caps it by the beat pulse s1, which is 0.875 for BeatPhase 0 and 1 for BeatPhase 1.
	/// For example, at activeTime ss is 1.0, so BeatPhase 0 gives 0.875.
	/// </summary>
	protected void UpdateBeatSize()
	{
		if (PlayerRecord.popOut == PopOutOption.None) {
			if (AudioTime () < beatTime) {
				SetBeatSize (GetBubbleSize ());
			}
		} else if (PlayerRecord.popOut == PopOutOption.Grouped) {
			if (AudioTime () - activeTime + 0.3f < 0f) {
				return;
			}
			float ss = (AudioTime () - activeTime + 0.3f) / 0.6f + 0.5f;
			float s1 = player.BeatPhase () * 0.125f + 0.875f;
			SetBeatSize (Math.Min (ss, s1));
		} else {
			if (AudioTime () - activeTime < 0f) {
				return;
			}
			SetBeatSize (player.BeatPhase () * 0.125f + 0.875f);
		}
	}

	/// <summary>
	/// Size rises toward 1 as the beat nears and is exactly 1 in the last 0.15 s. For example, 1.15
	/// s before the beat, pos is 1 and the size is 1 - 0.45 = 0.55.
	/// </summary>
	protected float GetBubbleSize()
	{
		float pos = beatTime - AudioTime () - 0.15f;
		if (pos < 0f) {
			pos = 0f;
		}
		return -Mathf.Pow (pos, 0.7f) * 0.45f + 1f;
	}

	protected void UpdateBeatDepth()
	{
		Vector3 v = transform.position;
		// Depth is proportional to the time left: 0.1 s before the beat z is 400, at the beat it
		// is 0, and afterwards it is negative.
		v.z = (beatTime - AudioTime ()) * 4000.0f;
		transform.position = v;
	}

	protected void UpdateNearLight()
	{
		if (nearLayer == null) {
			return;
		}

		// Brightness ramps from 0 to 1 between 0.4 and 0.2 s before the beat. It stays 1 until
		// 0.15 s after, then falls to 0 by 0.35 s after. For example, 0.3 s before the beat gives
		// 0.1 / 0.2 = 0.5.
		float time = beatTime - AudioTime ();
		float v = 1f;
		if (time > 0.2f) {
			v = Math.Max (0f, 0.4f - time) / 0.2f;
		} else if (time < -0.15f) {
			v = Math.Max (0f, time + 0.35f) / 0.2f;
		}
		nearLayer.color = new Color (v, v, v, 1f);
	}

	protected void Flash()
	{
		flashLayer.spanim.Play ("BeatFlash");
	}

	protected void FadeIn(float rate = 2f)
	{
		alpha = Math.Min (1f, alpha + rate * Time.deltaTime);
	}

	protected void FadeOut(float rate = 3f)
	{
		alpha = Math.Max (0f, alpha - rate * Time.deltaTime);
	}

	protected float alpha {
		get { return sprite.color.a; }
		// Alpha is copied to the flash layer only until judgement, so the judgement animation
		// keeps its own colour.
		set {
			Color c = sprite.color;
			c.a = value;
			sprite.color = c;
			if (!judged) {
				flashLayer.color = c;
			}
		}
	}

	/// <summary>
	/// At a fade rate of 4, a sprite starting at alpha 1 vanishes in 0.25 s. Over that time its
	/// scale factor grows from 1 to 2.5 and it turns 270 degrees. Progress halts while the player
	/// is paused.
	/// </summary>
	protected IEnumerator RotateAndFadeout(exSprite sp) {
		Transform xform = sp.transform;
		float s = 1.0f;
		float r = 0.0f;		// in degrees
		Color c = sp.color;

		while (c.a > 0.0f) {
			if (!player.paused) {
				c.a = Math.Max(0, c.a - Time.deltaTime * 4.0f);
				s += Time.deltaTime * 6.0f;
				r += Time.deltaTime * 1080.0f;
				sp.color = c;
				sp.scale = Vector2.one * s * BEAT_SCALE;
				xform.rotation = Quaternion.AngleAxis(r, Vector3.forward);
			}
			yield return null;
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused) {
			Pause ();
		}
	}

	private void OnApplicationFocus(bool focus)
	{
		if (!focus) {
			Pause ();
		}
	}
}
