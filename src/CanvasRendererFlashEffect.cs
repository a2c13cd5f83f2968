/*
 * Pulses this CanvasRenderer's alpha while the opening screen shows and holds it at full alpha
 * once game type, options or card selection is raised. Awake starts the pulse, OnCallOpening
 * restarts it, and the other three events stop it.
 */
using UnityEngine;
using System.Collections;

public class CanvasRendererFlashEffect : MonoBehaviour
{
	private CanvasRenderer _canvasRenderer;
	private bool _canAnimate;

	private void Awake()
	{
		_canvasRenderer = GetComponent<CanvasRenderer>();
		EnableAnimation();
	}

	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallOpening += EnableAnimation;
		GuiManagerMainMenu.OnCallGameTypeSelection += DisableAnimation;
		GuiManagerMainMenu.OnCallOptions += DisableAnimation;
		GuiManagerMainMenu.OnCallCardSelection += DisableAnimation;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallOpening -= EnableAnimation;
		GuiManagerMainMenu.OnCallGameTypeSelection -= DisableAnimation;
		GuiManagerMainMenu.OnCallOptions -= DisableAnimation;
		GuiManagerMainMenu.OnCallCardSelection -= DisableAnimation;
	}

    IEnumerator AnimateText()
    {
		_canvasRenderer.SetAlpha(1.0f);

        while (_canAnimate)
        {
            // Maps sin(3t) from -1..1 onto 0..1, giving one cycle about every 2.1 seconds; at t=0
            // the alpha is 0.5.
            float alpha = (Mathf.Sin(Time.time * 3f) + 1f) * 0.5f;
            _canvasRenderer.SetAlpha(alpha);
            yield return null;
        }
    }

    private void EnableAnimation()
    {
		_canAnimate = true;
        // The coroutine is started by name so DisableAnimation can stop it by the same name.
        StartCoroutine("AnimateText");
    }

	private void DisableAnimation()
    {
		_canAnimate = false;
        StopCoroutine("AnimateText");
		_canvasRenderer.SetAlpha(1.0f);
    }
}
