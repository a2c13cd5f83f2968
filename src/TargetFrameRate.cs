using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
	public int target;

	// Use this for initialization
	void Awake()
	{
		// Zero or a negative value falls back to 60 fps.
		Application.targetFrameRate = target > 0 ? target : 60;
	}
}
