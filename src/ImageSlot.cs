/*
 * Drives a gauge that shows a current value against a maximum and a target. Init sets the target
 * markers, and FreshInfo sets the current value as a fraction of maxSlot. Update then moves
 * currentPercent toward that fraction, and FreshPercentInfo redraws the text, fill, pole, color
 * and pointer from it. While currentPercent lies in warningFillValue's range a warning image is
 * shown, and once warningTimeLeft seconds have passed there, its tween is started.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSlot : MonoBehaviour {
	public string head;
	public string middle = "/";
	public string trail = "t";

	public string strFormat = "f0";

	public bool onlyShowTotal;

	public Text text;

	public float maxSlot;
	public float targetSlot;
	public float currentSlot;

	public Image currentImage;
	public Image targetImage;

	public Image colorChangeImage;
	public Color normalColor;
	public Color warningColor;

	public float currentPercent = -1f;
	public float targetPercent;

	public float warningTimeLeft = 2f;

	public Image targetPoleImage;
	public Image currentPoleImage;
	public Vector3 targetPoleStartLocalPosition;
	public Vector3 targetPoleEndLocalPosition;

	public float maxDelataSpeed = 100f;

	public Transform rotationPointer;
	public Vector3 targetRotationPointerStartRotation;
	public Vector3 targetRotationPointerEndRotation;

	public Image warningImage;
	public UITween warningTween;
	public Vector2 warningFillValue;

	void Start () {
		if (Main.Sington ().GetUserData ().nowlevel != 2) {
			// Outside level 2 the warning delay is shortened to 0.2 seconds.
			warningTimeLeft = 0.2f;
		}
	}

	void Update () {
		if (currentPercent >= warningFillValue.x && currentPercent <= warningFillValue.y) {
			ToggleWarning (true);
		} else {
			ToggleWarning (false);
		}

		if (currentPercent != targetPercent) {
			// At the default speed of 100 per second, a 0.016 s frame allows a step of 1.6, which
			// is more than the whole 0 to 1 range, so the gauge reaches its target in one frame.
			currentPercent = Mathf.MoveTowards (currentPercent, targetPercent, maxDelataSpeed * Time.deltaTime);

			FreshPercentInfo ();
		}
	}

	void ToggleWarning (bool warnFlag) {
		if (warningImage == null) {
			return;
		}

		if (warnFlag) {
			if (warningImage.rectTransform.localScale != Vector3.one) {
				warningImage.rectTransform.localScale = Vector3.one;
			}


			// The countdown only runs while above zero, so once it has run out the tween is not
			// started again.
			if (warningTimeLeft > 0f) {
				warningTimeLeft -= Time.deltaTime;
				if (warningTimeLeft <= 0f && warningTween != null && warningTween.isTweening == false) {
					warningTween.Show ();
				}
			}
		} else {
			if (warningImage.rectTransform.localScale != Vector3.zero) {
				warningImage.rectTransform.localScale = Vector3.zero;
			}


		}
	}

	public void Init (float max, float target) {
		currentSlot = 0f;
		maxSlot = max;
		targetSlot = target;

		if (targetImage != null) {
			// Example: a max of 200 and a target of 150 give a fill of 0.75.
			targetImage.fillAmount = targetSlot / maxSlot;
		}

		if (targetPoleImage != null) {
			targetPoleImage.rectTransform.localPosition = Vector3.Lerp (targetPoleStartLocalPosition, targetPoleEndLocalPosition, (targetSlot / maxSlot));
		}

		FreshInfo (0);
		FreshPercentInfo ();
	}

	public void FreshInfo (float currentValue) {
		currentSlot = currentValue;
		// Clamped, so a value above maxSlot still fills at most 1.
		targetPercent = Mathf.Clamp01 (currentSlot / maxSlot);
	}

	[ContextMenu ("FreshPercentInfo")]
	void FreshPercentInfo () {
		if (text != null) {
			if (onlyShowTotal) {
				text.text = targetSlot.ToString (strFormat) + trail;
			} else {
				// With format f0, a current value of 120 and a target of 150, this gives head
				// followed by "120/150t" when middle and trail keep their defaults.
				text.text = head + currentSlot.ToString (strFormat) + middle + targetSlot.ToString (strFormat) + trail;
			}
		}

		if (currentImage != null) {
			currentImage.fillAmount = currentPercent;
		}
		if (currentPoleImage != null) {
			currentPoleImage.rectTransform.localPosition = Vector3.Lerp (targetPoleStartLocalPosition, targetPoleEndLocalPosition, currentPercent);
		}

		if (colorChangeImage != null) {
			colorChangeImage.color = Color.Lerp (normalColor, warningColor, currentPercent);
		}

		if (rotationPointer != null) {
			rotationPointer.localRotation = Quaternion.Euler (Vector3.Lerp (targetRotationPointerStartRotation, targetRotationPointerEndRotation, currentPercent));
		}
	}
}
