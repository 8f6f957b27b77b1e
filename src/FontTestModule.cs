/*
 * Shows a sample of every letter, digit and common symbol 0.4 seconds after leaving the menu, then
 * lets each tap or click redraw it at the next scale.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class FontTestModule : AbstractModule {

	private T2DString test;
	private bool touchesChangeFontTestText;
	private float testFontScale = 0.4f;

	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
			case PEvent.ExitMenu:
				this.StartCoroutine(fontTest(0.4f));
				break;
		}
	}

	private IEnumerator fontTest(float _scale = 0.4f) {
		yield return new WaitForSeconds(0.4f);
		T2D.safeDestroy(ref test);
		touchesChangeFontTestText = true;
		test = T2DString.createString<T2DString>(
			"A B C D E F G H I J K L\n\nM N O P Q R S T U V W X Y Z\n\n1 2 3 4 5 6 7 8 9 0 . , - $\n\n: ! ? + *",
			Vector3.zero, _scale, FAlign.CENTER, FAlign.CENTER, FontColor.Gold
		);
		test.scaleIn();
	} 

	public void Update() {
		if (!touchesChangeFontTestText) return;
		// With && above ||, either a new first touch or a left mouse press counts. touchCount is
		// checked first, so GetTouch(0) is read only when a touch exists.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0)) {
			touchesChangeFontTestText = false;
			this.StopAllCoroutines();
			// Scale steps by 0.1 and wraps to 0.1 once it reaches 1.0. The flag stays off until
			// the redraw, so taps during the 0.4-second wait are ignored.
			if (testFontScale >= 1.0f) { testFontScale = 0.1f; } else { testFontScale += 0.1f; }
			this.StartCoroutine(fontTest(testFontScale));
		}
	}
}
