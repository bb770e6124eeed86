/*
 * The start button hides the banner, removes itself, triggers the panel's Run animation and grows
 * the camera; 2.5 seconds later a full ad shows, the panel goes and UIcontroller is unblocked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartGame : MonoBehaviour {
	public Button button;
	public GameObject panelStart;
	public GameObject cameraB;
	private float size;
	
	public void ButtonStart () {
		MyAdvertisement.HideBanner();
		size = 1;
		Destroy(button.gameObject);
		panelStart.gameObject.GetComponent<Animator>().SetTrigger("Run");
		StartCoroutine(Destroy());
		InvokeRepeating("ChangeSizeCamera", 0, 0.01f);
	} 

	IEnumerator Destroy () {
		yield return new WaitForSeconds(2.5f);
		MyAdvertisement.ShowFullNormal();
		Destroy(panelStart.gameObject);
		MonoSingleton<UIcontroller>.instance.isMove = false;
		MonoSingleton<UIcontroller>.instance.isBlock = false;
	}
	private void ChangeSizeCamera () {
		// Starting at 1, size passes 3 after 501 calls, and then CancelInvoke stops every Invoke
		// on this component.
		size += 0.004f;
		cameraB.GetComponent<Camera>().orthographicSize = size;
		if (size > 3){
			CancelInvoke();
		}
	}	
}
