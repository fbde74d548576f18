/*
 * Lets the player view and tune the driving settings of RCCCarControllerV2 cars in a pause menu.
 * Init collects the cars and resets the selection, ShowMenu freezes time and loads the selected
 * car's values into the inputs, and HideMenu writes the inputs back and resumes time. So engine
 * and steering edits reach the car only when the menu closes, while the centre-of-mass sliders
 * move the COM transform at once. NextCar and PreCar cycle the selection and reload the inputs.
 */
using UnityEngine;
using UnityEngine.UI;
using ExtensityMethodLibrary;

public class CarPerformanceConfigure : MonoBehaviour {
	public RCCCarControllerV2[] cars;
	public int nowIndex = 0;
	public FloatInputField maxSteer;
	public FloatInputField hightSpeedMaxsteer;
	public FloatInputField hightSpeedValue;
	public FloatInputField gearCount;
	public FloatInputField maxEngineTorque;
	public FloatInputField maxSpeed;
	public FloatInputField maxEngineRpm;
	public FloatInputField maxBrakeTorque;
	public Slider comPositionSlider;
	public Text comPositionZValue;
	public Slider comUpPositionSlider;
	public Text comUpPositionZValue;
	public RectTransform root;
	public Button showButton;
	public Text currentCarNameText;
	// Use this for initialization
	void Start () 
	{
		Init ();
	}

	/// <summary>
	/// Collects every RCCCarControllerV2 in the scene and selects the first one.
	/// </summary>
	void Init()
	{
		cars = FindObjectsOfType<RCCCarControllerV2> ();
		nowIndex = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Runs Init again if no cars were found at Start, for example when the cars were spawned
	/// later.
	/// </summary>
	public void ShowMenu()
	{
		if (cars.Length == 0) {
			Init ();
		}
		Time.timeScale = 0.0f;
		FillConfigureArgument ();
		root.gameObject.SetActive (true);
	}

	/// <summary>
	/// Writes the inputs back before hiding, so closing the menu is the only step that applies
	/// them.
	/// </summary>
	public void HideMenu()
	{
		Time.timeScale = 1.0f;
		RestoreArgument ();
		root.gameObject.SetActive (false);
	}

	public void FillConfigureArgument()
	{
		// Leaves the UI untouched when the index is out of range, which includes an empty car
		// list.
		if (nowIndex >= cars.Length) {
			return;
		}
		// A car is labelled Disable if its component is disabled, its object is inactive, or it is
		// neither player-controlled nor AI-driven.
		bool enable = true;
		if (cars [nowIndex].enabled == false) {
			enable = false;
		}

		if (cars [nowIndex].gameObject.activeInHierarchy == false) {
			enable = false;
		}

		if (cars [nowIndex].canControl == false && cars [nowIndex].AIController == false) {
			enable = false;
		}
		currentCarNameText.text = cars [nowIndex].name + (enable ? "(Enable)" : "(Disable)");
		maxSteer.Value = cars [nowIndex].maxSteerAngle;
		hightSpeedMaxsteer.Value = cars [nowIndex].highspeedsteerAngle;
		hightSpeedValue.Value = cars [nowIndex].highspeedsteerAngleAtspeed;
		gearCount.Value = cars [nowIndex].totalGears;
		maxEngineTorque.Value = cars [nowIndex].engineTorque;
		maxSpeed.Value = cars [nowIndex].maxspeed;
		maxEngineRpm.Value = cars [nowIndex].maxEngineRPM;
		maxBrakeTorque.Value = cars [nowIndex].brake;

		float zValue = cars [nowIndex].COM.localPosition.z;
		float yValue = cars [nowIndex].COM.localPosition.y;
		// Limits the forward centre-of-mass range to the span between the rear-left and front-left
		// wheel positions.
		comPositionSlider.maxValue = cars [nowIndex].FrontLeftWheelTransform.localPosition.z;
		comPositionSlider.minValue = cars [nowIndex].RearLeftWheelTransform.localPosition.z;
		comPositionSlider.value = zValue;

		comUpPositionSlider.maxValue = 2.0f;
		comUpPositionSlider.minValue = -2.0f;
		comUpPositionSlider.value = yValue ;

		// Assigned again after both ranges are set, so the Slider clamps each value into its final
		// range.
		comPositionSlider.value = zValue;
		comUpPositionSlider.value = yValue;
	}

	/// <summary>
	/// Applies both slider values to the COM position at once and shows each value with two
	/// decimals.
	/// </summary>
	public void UpdateSlideValueText(Slider targetSlider)
	{
		cars [nowIndex].COM.localPosition = new Vector3 (cars [nowIndex].COM.localPosition.x, cars [nowIndex].COM.localPosition.y, comPositionSlider.value);
		comPositionZValue.text = comPositionSlider.value.ToString ("f2");

		cars [nowIndex].COM.localPosition = new Vector3 (cars [nowIndex].COM.localPosition.x, comUpPositionSlider.value,cars[nowIndex].COM.localPosition.z);
		comUpPositionZValue.text = comUpPositionSlider.value.ToString ("f2");

	}

	public void RestoreArgument()
	{
		if (nowIndex >= cars.Length) {
			return;
		}
		cars [nowIndex].maxSteerAngle = maxSteer.Value;
		cars [nowIndex].highspeedsteerAngle = hightSpeedMaxsteer.Value;
		cars [nowIndex].highspeedsteerAngleAtspeed = hightSpeedValue.Value;
		// The cast truncates, so an entry of 5.7 gears becomes 5.
		cars [nowIndex].totalGears = (int)gearCount.Value;
		cars [nowIndex].engineTorque = maxEngineTorque.Value;
		cars [nowIndex].maxspeed = maxSpeed.Value;
		cars [nowIndex].maxEngineRPM = maxEngineRpm.Value;
		cars [nowIndex].brake = maxBrakeTorque.Value;
	}

	public void NextCar()
	{
		if (cars.Length != 0) {
			nowIndex++;
			nowIndex %= cars.Length;
			FillConfigureArgument ();
		}
	}

	public void PreCar()
	{
		if (cars.Length != 0) {
			// Adding Length-1 steps back without going negative; with 3 cars, index 0 becomes 2.
			nowIndex += cars.Length - 1;
			nowIndex %= cars.Length;
			FillConfigureArgument ();
		}
	}
}
