using UnityEngine;

public delegate void OnItemClick(int index);

/// <summary>
/// A row of the cross-ads list: shows the ad's title; an NGUI click hands the row's index on.
/// </summary>
public class CrossAdsItem : MonoBehaviour {
	public UILabel lbTitle;
	OnItemClick onItemClick;
	int index;

	public void SetAdapter (AdsItem item, OnItemClick onItemClick, int index) {
		this.onItemClick = onItemClick;
		this.index = index;
		lbTitle.text = item.adsTitle;
	}

	void OnClick () {
		onItemClick(index);
	}
}
