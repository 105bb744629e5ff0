/*
 * Shows a yes/no dialog with a title and message, tweening it in with its alpha and position
 * tweens, then runs the stored callback for the clicked button before tweening it out.
 */
using UnityEngine;
using Rooster;
using System;

public class PopupConfirm : MonoBehaviour {

	private static PopupConfirm instance;
	public TweenAlpha tweenAlpha;
	public TweenPosition tweenPosition;
	public UILabel txtMessage;
	public UILabel txtTitle;


	public static PopupConfirm Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<PopupConfirm>();
			}
			return instance;
		}
	}
	
	private Action OnActionYes;
	private Action OnActionNo;
	private bool IsShow;

	private UIWidget widget;

	public void Show (string title, string message, Action OnActionYes)
	{
		Show (title, message, OnActionYes, null);
	}

	public void Show (string title, string message, Action OnActionYes, Action OnActionNo)
	{
		// While one dialog is open, further Show calls are dropped, and the open dialog keeps its
		// text and callbacks.
		if (IsShow) {
			return;
		}
		
		IsShow = true;
		txtMessage.text = message;
		txtTitle.text = title;
		tweenAlpha.PlayForward ();
		tweenPosition.PlayForward ();
		// Each Show replaces both callbacks, so a null one does nothing rather than run an earlier one.
		this.OnActionYes = OnActionYes;
		this.OnActionNo = OnActionNo;
	}

	public void OnClickYes ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");
		// The callback runs before Hide clears IsShow, so a Show called from inside it returns
		// early.
		if (OnActionYes != null) {
			OnActionYes ();
		}
		Hide ();
	}

	public void OnClickNo ()
	{
		SoundManager.Instance.PlaySound ("UI_button2");
		if (OnActionNo != null) {
			OnActionNo ();
		}
		Hide ();
	}

	public void ChangePivotText (UIWidget.Pivot pivot) {
		// The UIWidget is looked up once on first use and then cached.
		if (widget == null)
			widget = txtMessage.GetComponent <UIWidget> ();
		
		widget.pivot = pivot;
	}

	public void Hide ()
	{
		IsShow = false;
		tweenAlpha.PlayReverse ();
		tweenPosition.PlayReverse ();
	}
}
