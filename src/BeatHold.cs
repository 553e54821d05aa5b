/*
 * Implements a pooled hold note. Clone takes an object from the static pool, rotates it 180
 * degrees for downward scans, resets it, sets its timing and starts three coroutines.
 * EmergeCoroutine fades the note in and stretches the hold track. AppearanceCoroutine flashes at
 * activeTime, lights the near glow around the beat and fades the track after judgement.
 * JudgementCoroutine waits for a touch, follows the hold, grades it with JudgeHold and returns the
 * object to the pool through Free. TouchMove and JudgementCoroutine communicate only through the
 * holding flag.
 */
using System;
using UnityEngine;
using System.Collections;

public class BeatHold : Beat
{
	static public ObjectPool pool = new ObjectPool();

	private exSprite holdTrack;
	private Transform lightAddRoot;
	private exSprite lightAdd;
	private GameObject lightAdd2;
	private exSprite sphereShadow;
	private GameObject holdShadow;

	private float trackGrowSpeed;
	private float startMissing;
	private float holdTime;
	private bool holding;

	public BeatHold Clone(BasicPlayer p, GameResult r,
		Note n, float secTime)
	{
		Quaternion a = Quaternion.identity;
		if (n.dir == ScanDir.DOWN) {
			a = Quaternion.AngleAxis(180, Vector3.forward);
		}
		GameObject o = pool.Allocate (p.NotePosition (n.position), a);
		BeatHold beat = o.GetComponent<BeatHold> ();

		beat.Init ();
		beat.player = p;
		beat.result = r;
		// The active time is moved 30/180 s, about 0.167 s, earlier than the note's own
		// activeTime.
		beat.SetTime (n.time, n.activeTime - 30.0f / 180.0f);
		beat.holdTime = n.holdTime;
		// The track grows BEAT_SCALE units every secTime seconds. For example, with secTime 2 and
		// holdTime 1, the target length is 0.8.
		beat.trackGrowSpeed = BEAT_SCALE / secTime;
		beat.Begin ();
		return beat;
	}

	public override void Free()
	{
		// Coroutines are stopped before pooling; otherwise a reused object would still run its
		// previous note's loops.
		StopAllCoroutines ();
		pool.Free (gameObject);
	}

	protected override void Awake()
	{
		base.Awake();

		holdTrack = transform.Find("HoldTrack").GetComponent<exSprite>();
		lightAddRoot = transform.Find("LightAddRoot");
		lightAdd = lightAddRoot.Find("LightAdd").GetComponent<exSprite>();
		lightAdd2 = lightAddRoot.Find("LightAdd2").gameObject;
		sphereShadow = lightAddRoot.Find("Shadow").GetComponent<exSprite>();
		holdShadow = transform.Find("HoldShadow").gameObject;
	}

	private void Begin()
	{
		sprite.SetSprite(origAtlas,
			origAtlas.GetIndexByName("beat_hold_active"), false);

		lightAddRoot.localPosition = new Vector3(0, 0, -2000);
		flashLayer.transform.rotation = Quaternion.identity;
		lightAdd2.SetActive(false);
		holdShadow.SetActive(false);

		holdTrack.scale = new Vector2(BEAT_SCALE, 0.0f);
		holdTrack.color = Color.white;

		sphereShadow.scale = new Vector2(BEAT_SCALE, 0.0f);

		Color c = lightAdd.color;
		c.a = 0.0f;
		lightAdd.color = c;

		startMissing = 0.0f;
		holding = false;

		StartCoroutine ("EmergeCoroutine");
		StartCoroutine ("AppearanceCoroutine");
		StartCoroutine ("JudgementCoroutine");
	}

	public override void TouchMove(Vector2 d)
	{
		if (judged || player.paused) {
			return;
		}
		// Touches before beatTime are ignored, so a hold can only begin once the beat is reached.
		if (beatTime > AudioTime()) {
			return;
		}
		holding = true;
	}

	protected override IEnumerator EmergeCoroutine()
	{
		alpha = 0;
		float target = holdTime * trackGrowSpeed;
		Vector3 scale = holdTrack.scale;

		// The loop continues until alpha reaches 1 and the track reaches full length; judgement
		// ends it early.
		while (alpha < 1 || scale.y < target) {
			yield return null;
			if (player.paused) {
				continue;
			}
			FadeIn(2f);
			scale.y = Math.Min(target,
				scale.y + Time.deltaTime * trackGrowSpeed);
			holdTrack.scale = scale;

			if (judged) {
				yield break;
			}
		}
	}

	protected override IEnumerator AppearanceCoroutine()
	{
		while (AudioTime() < activeTime && !judged) {
			yield return null;
		}
		if (judged) {
			yield break;
		}

		Flash();

		while (AudioTime() < beatTime && !judged) {
			yield return null;
		}
		if (judged) {
			yield break;
		}

		nearLayer.gameObject.SetActive(true);

		// The near glow is updated until 0.2 s after the beat. The coroutine then waits for
		// judgement and fades the track out at rate 5, which takes 0.2 s from full alpha.
		while (AudioTime() < beatTime + 0.2f) {
			UpdateNearLight();
			yield return null;
		}

		while (!judged) {
			yield return null;
		}

		Color c = holdTrack.color;

		while (c.a > 0.0f) {
			c.a = Math.Max(0, c.a - Time.deltaTime * 5.0f);
			holdTrack.color = c;
			yield return null;
		}
	}

	protected override IEnumerator JudgementCoroutine()
	{
		collider.enabled = true;

		// The touch window closes 0.3 s after the beat. startMissing records how late the hold
		// began, for example 0.1 if it started 0.1 s after the beat.
		while (AudioTime() < beatTime + 0.3f && !holding) {
			UpdateBeatDepth();
			startMissing = Mathf.Max(0, AudioTime() - beatTime);
			yield return null;
		}

		if (!holding) {		// expired
			collider.enabled = false;
			JudgeMiss();
		} else {
			sprite.spanim.Play("HoldPressing");
			holdShadow.SetActive(true);
			lightAdd2.SetActive(true);
			PlayHitSound();

			while (AudioTime() < beatTime + holdTime && holding) {
				UpdateChilds();
				UpdateBeatDepth();
				if (!sprite.spanim.IsPlaying()) {
					sprite.spanim.Play("HoldPressing2");
				}
				// holding is cleared on every unpaused frame, so TouchMove must set it again each
				// frame for the hold to continue. While paused, the flag is kept.
				if (!player.paused) {
					holding = false;
				}
				yield return null;
			}

			holdShadow.SetActive(false);
			lightAdd2.SetActive(false);
			collider.enabled = false;
			PlayHitSound();

			if (JudgeHold()) {
				Explode();
			}
		}

		sprite.spanim.Play("BeatVanish");
		UpdateChilds();

		while (sprite.spanim.IsPlaying()) {
			yield return null;
		}

		Free();
	}

	/// <summary>
	/// Keeps the light root at the bar's y position. It fades lightAdd in at rate 4, with a size
	/// factor set by holdTime; a holdTime of 1 gives cos 3π, so the factor is 0.75. After the beat
	/// the shadow grows to full length in 1/3 s. After judgement the light and shadow are both
	/// cleared.
	/// </summary>
	protected void UpdateChilds()
	{
		Vector3 v = lightAddRoot.position;
		float bp;

		player.BarPosition(out bp);
		v.y = bp;
		lightAddRoot.position = v;

		Color c = lightAdd.color;

		if (judged) {
			c.a = 0;
		} else if (c.a < 1.0f) {
			c.a = Math.Min(1.0f, c.a + Time.deltaTime * 4.0f);
			float growth = 1 + 0.25f * (float)Math.Cos(
				holdTime * 3.0f * Math.PI);
			lightAdd.scale = Vector2.one * BEAT_SCALE * growth;
		}
		lightAdd.color = c;

		v = sphereShadow.scale;

		if (judged) {
			v.y = 0;
		} else if (v.y < BEAT_SCALE && beatTime <= AudioTime()) {
			v.y = Mathf.Min(BEAT_SCALE,
				v.y + Time.deltaTime * BEAT_SCALE * 3f);
		}
		sphereShadow.scale = v;
	}

	protected void Explode()
	{
		Vector3 v = nearLayer.transform.position;
		float bp;

		player.BarPosition(out bp);
		v.y = bp;

		nearLayer.color = Color.white;
		nearLayer.transform.position = v;
		nearLayer.scale = Vector2.one;

		// critical is set only by JudgeCritical, so the special explosion plays only for that
		// grade.
		if (critical) {
			nearLayer.spanim.Play("CriticalExplode");
		} else {
			nearLayer.spanim.Play("Explode");
		}
	}

	private bool JudgeHold()
	{
		// Held time excludes the late start and is taken as a fraction of holdTime. Example:
		// holdTime 2, beat at 10, startMissing 0.1, released at 11.5 gives holdTiming 1.4 and
		// timing 0.7. That is not Good, and since 0.6 s is left it is Perfect. A full hold reaches
		// Critical only if it started within about 0.05 s of the beat.
		float holdTiming = AudioTime() - beatTime - startMissing;
		float timing = holdTiming / holdTime;
		Vector3 v = flashLayer.transform.position;
		float bp;

		player.BarPosition(out bp);
		v.y = bp;
		flashLayer.transform.position = v;

		if (timing < 0.5f) {
			if (timing < 0.3f) {
				JudgeMiss();
			} else {
				JudgeBad();
			}
			// Miss and Bad return false, so no explosion plays for them.
			return false;
		}

		if (timing < 0.7f) {
			JudgeGood();
		} else if (holdTime - holdTiming > 0.05f) {
			JudgePerfect();
		} else {
			JudgeCritical();
		}
		return true;
	}
}
