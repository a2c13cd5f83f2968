/*
 * Opens the main score panel when either score manager calls for it, fading its canvas group in. A
 * CanvasGroup does not affect sprite renderers, so a coroutine copies the group's alpha into each
 * child sprite's color every frame until it reaches 1.
 */
using UnityEngine;
using System.Collections;

public class ScorePanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;
	private CanvasGroup _canvasGroup;

	private void Awake()
	{
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		_canvasGroup = GetComponent<CanvasGroup>();
		_fadeCanvasGroup.SetAlpha(0);
		_canvasGroup.blocksRaycasts = false;
    }
	
	private void OnEnable()
    {
        IngameScoremanager.OnCallMainScorePanel += ActivatePanel;
        ChallangeScoremanager.OnCallMainScorePanel += ActivatePanel;
    }

    private void OnDisable()
    {
        IngameScoremanager.OnCallMainScorePanel -= ActivatePanel;
        ChallangeScoremanager.OnCallMainScorePanel -= ActivatePanel;
    }

    /// <summary>
    /// Children are gathered once at the start, so sprite renderers added later are not faded.
    /// </summary>
    private IEnumerator SetChildSpriteRendererAlpha()
    {
        //get all SpriteRenderer
        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        //assign these to alpha, the last pass with the full alpha that ends the loop
        float alpha = 0f;
        while(alpha < 1)
        {
            // Reads the alpha that the fade is driving, so the sprites match it frame by frame.
            // The color is rebuilt as white each pass, so any tint set on the sprites is replaced.
            alpha = _canvasGroup.alpha;
            for(int j = 0; j < spriteRenderers.Length; j++)
            {
                spriteRenderers[j].enabled = true;
                spriteRenderers[j].color = new Color(1,1,1,alpha);
            }
            
            yield return null;
        }
    }

    private void ActivatePanel()
    {
        _canvasGroup.blocksRaycasts = true;
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.5f);
        StartCoroutine(SetChildSpriteRendererAlpha());
    }
}
