/*
 * Sets this Text to a fixed start prompt in Awake, then swaps the prompt whenever
 * JoystickConnectionStatus reports a joystick connection change.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartButtonTextController: MonoBehaviour
{
    private const string touchBasedText = "TAP TO START";
	private const string controllerBasedText = "PRESS ''X'' TO START";
	
	private Text _text;
	
	private void Awake()
	{
		_text = GetComponent<Text>();
		_text.text = "点击开始";
	}

	void OnEnable()
	{
		JoystickConnectionStatus.OnConnectedJoystick += JoystickConnected;
	}

	void OnDisable()
	{
		JoystickConnectionStatus.OnConnectedJoystick -= JoystickConnected;
	}

	private void JoystickConnected (bool connected)
	{
		// True picks the first string; false restores the one set in Awake.
		_text.text = connected ? "按 ''X'' 开始" : "点击开始";
	}
}
