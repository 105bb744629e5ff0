/*
 * Animates decorative scene objects chosen by the type field. Birds and butterflies loop forever
 * along a closed path from the attached HOPath, facing their direction of travel, and butterflies
 * also squash their Y scale back and forth. Boats and leaves rock with a yoyo rotation; leaves
 * also drift along the path once, vanish, reset and start again after a pause.
 */
using UnityEngine;
using Holoville.HOTween.Path;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using DG.Tweening;
using PathType = Holoville.HOTween.PathType;
using LoopType = DG.Tweening.LoopType;

public class Animal : MonoBehaviour {
	public AnimalType type;

	private Transform trans;
	private HOPath hoPath;
	private Renderer render;
	private Vector3 beginPos;



	void Awake () {
		trans = transform;
		// World position taken before any tween runs; each leaf pass ends by snapping back here.
		beginPos = trans.position;

		hoPath = GetComponent<HOPath>();
		render = GetComponent<Renderer> ();
	}

	void Start () {
		if (type == AnimalType.Bird) {
			HOTween.To (trans, 40, new TweenParms()
			        .Prop("localPosition", new PlugVector3Path(hoPath.Points, true, PathType.Linear).Is2D(false).ClosePath().OrientToPath())
			        .Loops(-1)
			        .Ease(EaseType.Linear));
		}

		if (type == AnimalType.ButterFly) {
			HOTween.To (trans, 40, new TweenParms ()
				.Prop ("localPosition", new PlugVector3Path (hoPath.Points, true, PathType.Linear).Is2D (false).ClosePath ().OrientToPath ())
			        .Loops (-1)
			        .Ease (EaseType.Linear));

			// Y scale swings between its start value and 0.2 every 0.3 seconds, indefinitely.
			trans.DOScaleY (0.2f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		}

		else if (type == AnimalType.Boat) {
			float time = Random.Range(1.0f , 2.0f);
			trans.DORotate(new Vector3(0, 0, 4), time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		}

		else if (type == AnimalType.Leaf) {
			MoveLeaf();
			float time = Random.Range(2.0f , 4.0f);
			trans.DORotate(new Vector3(0, 0, 90), time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		}
	}

	public void MoveLeaf () {
		float time = Random.Range (15.0f, 19.0f);
		HOTween.To (trans, time, new TweenParms ()
			.Prop ("localPosition", new PlugVector3Path (hoPath.Points, true, PathType.Linear).Is2D (false))
		        .Ease (EaseType.Linear)
		        .OnComplete ( () => {
				// The leaf is hidden and reset on completion, and the int overload of Random.Range
				// waits 5 to 9 whole seconds before it reappears and MoveLeaf runs again.
				render.enabled = false;
				trans.position = beginPos;

				DOTween.Sequence()
					.AppendInterval(Random.Range(5, 10))
					.AppendCallback(() => {
					render.enabled = true;
					MoveLeaf();
				});
			}));
	}
}
