/*
 * Plays a flipbook over a list of child transforms by scaling the current frame to one and every
 * other frame to zero. Start shows the first frame, and Update counts nextLeftTime down with
 * scaled or unscaled time. Each time it runs out, the animation advances to the next frame and
 * restarts the countdown from frameInterval.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrameImageAnimation : MonoBehaviour {

	public bool ignoreTimeScale;

	public float frameInterval;
	public float nextLeftTime;

	/// <summary>
	/// 当前状态下标
	/// </summary>
	public int currentStateIndex;

	/// <summary>
	/// 存放 frame 的列表
	/// </summary>
	public List<Transform> frames = new List<Transform> ();
	public Transform framesParent;

	// Use this for initialization
	void Start () {
		if (frames.Count < 1) {
			this.enabled = false;
		} else {
			// Starting from -1 makes the first advance land on index 0.
			currentStateIndex = -1;
			NextFrameState ();
		}
	}

	// Update is called once per frame
	void Update () {
		if (ignoreTimeScale) {
			nextLeftTime -= Time.unscaledDeltaTime;
		} else {
			nextLeftTime -= Time.deltaTime;
		}

		if (nextLeftTime <= 0) {
			NextFrameState ();
		}
	}

	[ContextMenu ("NextFrameState")]
	public void NextFrameState () {
		// Wraps around: with 4 frames, index 3 advances to (3+1)%4 = 0.
		SetFrameIndex ((currentStateIndex + 1) % frames.Count);
		nextLeftTime = frameInterval;
	}
	public void SetFrameIndex (int targetIndex) {
		currentStateIndex = targetIndex;
		for (int i = 0; i < frames.Count; i++) {
			frames [i].localScale = Vector3.zero;
		}

		// An out-of-range index, such as -1, leaves every frame hidden.
		if (targetIndex >= 0 && targetIndex < frames.Count) {
			frames [targetIndex].localScale = Vector3.one;
		}
	}

	[ContextMenu ("GetFrames")]
	public void GetFrames () {
		frames.Clear ();

		for (int i = 0; i < framesParent.childCount; i++) {
			frames.Add (framesParent.GetChild (i));
		}

		frames.Sort (delegate(Transform a, Transform b) {
			return a.GetSiblingIndex () - b.GetSiblingIndex ();
		});
	}
}
