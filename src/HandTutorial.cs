/*
 * Animates a tutorial hand and its text: Show starts a looping three-second sequence, Hide stops
 * both tweens and parks both objects at (20,20,20), and Kill stops them and destroys both objects.
 */
using UnityEngine;
using DG.Tweening;
using Rooster;

public class HandTutorial : SingletonGame<HandTutorial> {
	public Transform handPanelText;
	private Sequence seq;
	
	public void Show() {
		transform.position = new Vector3(4.35f, -2.87f, 0);
		handPanelText.position = new Vector3(4.1f, -1.9f);

		seq = DOTween.Sequence();
		seq.Append(transform.DOScale(1.05f, 0.5f));
		seq.Append(transform.DOMove(new Vector3(-0.5f, -1.28f), 2f).SetEase(Ease.Linear));
		// SetLoops applies to the whole sequence because Append returns it, so each loop restarts
		// from the first scale-up.
		seq.Append(transform.DOScale(1, 0.5f)).SetLoops(-1, LoopType.Restart);

		handPanelText.DOScale(1.2f, 1.0f).SetLoops(-1, LoopType.Yoyo);
	}

	public void Kill() {
		seq.Kill(false);
		handPanelText.DOKill(false);
		Destroy(handPanelText.gameObject);
		Destroy(gameObject);
	}

	public void Hide() {
		seq.Kill(false);
		handPanelText.DOKill(false);
		transform.position = Vector3.one*20f;
		handPanelText.position = Vector3.one*20f;
	}
}
