/*
 * Steps back and forth through this object's children, activating only the one at the 1-based
 * count, wrapping at either end and writing that count to txCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowItem : MonoBehaviour {
	public Text txCount;
	private int childCount;
	private int count = 1;
	// Use this for initialization
	void Start () {
		// The last four children are left out of the cycle.
		childCount = this.gameObject.transform.childCount - 4;
	}
	public void NextTo () {
		if (count == childCount) {
			count = 1;
		} else {
			count++;
		}
		Show();
	}
	public void BackTo () {
		if (count == 1) {
			count = childCount;
		} else {
			count--;
		}
		Show();
	}
	private void Show () {
		txCount.text = count.ToString();
		for (int i = 0; i < childCount; i++) {
			if (count-1 == i) {
				transform.GetChild(i).gameObject.SetActive(true);
			}else {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
