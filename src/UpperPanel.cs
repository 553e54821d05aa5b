using UnityEngine;
using System.Collections;
using ICS;

public class UpperPanel : MonoBehaviour {
	public exSpriteFont scoreSprite;
	public exSpriteFont tpSprite;

	public exSprite badgeSprite;
	public exAtlas evalAtlas;

	/// <summary>
	/// Holds the score-and-badge update sequence; Update advances it once per frame and finished
	/// reports whether it has run out.
	/// </summary>
	CoroutineExecuter _worker = new CoroutineExecuter();

	// Use this for initialization
	void Start () {
		// Both gradient colors of each text and the badge color get alpha zero, so the panel
		// starts fully transparent.
		var col = scoreSprite.botColor;
		col.a = 0f;
		scoreSprite.botColor = col;

		col = scoreSprite.topColor;
		col.a = 0f;
		scoreSprite.topColor = col;

		col = badgeSprite.color;
		col.a = 0f;
		badgeSprite.color = col;

		col = tpSprite.botColor;
		col.a = 0f;
		tpSprite.botColor = col;

		col = tpSprite.topColor;
		col.a = 0f;
		tpSprite.topColor = col;
	}
	
	public GroupedCoroutine Enter() {
		return MFHelper.Trigger (gameObject, "enter");
	}

	public GroupedCoroutine Leave() {
		return MFHelper.Trigger (gameObject, "leave");
	}

	public void SetScoreAndBadge(int score, Eval eval, float tp) {
		// Hands the fade-out, update and fade-in sequence to _worker, which steps it from Update.
		_worker /= _set(score, eval, tp);
	}

	IEnumerator _set(int score, Eval eval, float tp) {
		// Waits for all three fade-outs, joined with +, before changing any text.
		yield return MFHelper.Trigger(badgeSprite.gameObject, "fadeout")
					   + MFHelper.Trigger(scoreSprite.gameObject, "fadeout")
					   + MFHelper.Trigger(tpSprite.gameObject, "fadeout");
		// set score
		scoreSprite.text = score.ToString("D6");

		// set tp
		tpSprite.text = "TP " + tp.ToString("#00.00") + "%";

		// set badge
		var textureName = GameEvaluation.GetTextureName(eval);
		// A null texture name hides the badge instead of setting a sprite.
		if (textureName != null) {
			badgeSprite.SetSprite(evalAtlas, evalAtlas.GetIndexByName(textureName));
			badgeSprite.renderer.enabled = true;
		} else {
			badgeSprite.renderer.enabled = false;
		}
		yield return MFHelper.Trigger(badgeSprite.gameObject, "fadein")
					   + MFHelper.Trigger(scoreSprite.gameObject, "fadein")
					   + MFHelper.Trigger(tpSprite.gameObject, "fadein");
	}

	public bool finished() {
		return _worker.finished;
	}
	
	// Update is called once per frame
	void Update () {
		_worker.Update();
	}
}
