/*
 * Makes a platform collapse after ControllerEnter2D reports a controller landing on it.
 * WaitAndCollapse flashes the sprites under the _Sprites child and waits waitTimeForCollapse. It
 * then either removes the platform for good or, with canReEnable, fades it and turns off its
 * collider for waitTimeForReEnable before restoring it.
 */
using UnityEngine;
using System.Collections;

public class TrapGround : MonoBehaviour
{
	public float waitTimeForCollapse;
	
	public bool canReEnable;
	public float waitTimeForReEnable;
	
	SpriteRenderer[] _spriteRenderers;

	bool _playerHasGrounded;
	
	void Awake()
	{	
		_spriteRenderers =
			transform.Find("_Sprites").GetComponentsInChildren<SpriteRenderer>();
	}
	
	IEnumerator WaitAndCollapse()
	{
		_playerHasGrounded = true;
		CollapseFX();
		yield return new WaitForSeconds(waitTimeForCollapse);
		if (canReEnable)
		{
			Disable();
			yield return new WaitForSeconds(waitTimeForReEnable);
			ReEnable();
		}
		else
		{
			DestroyObject();
		}
	}
	
	void CollapseFX()
	{
		StartCoroutine(
			FlashSprites.FlashAlpha(
				_spriteRenderers, 2, 0.1f, 0.5f));
	}
	
	void DestroyObject()
	{
		Destroy(gameObject);
	}
	
	void ReEnable()
	{
		for (int i = 0; i < _spriteRenderers.Length; i++)
		{
			_spriteRenderers[i].enabled = true;
			_spriteRenderers[i].color = Color.white;
		}
		
		GetComponent<BoxCollider2D>().enabled = true;
		
		_playerHasGrounded = false;
	}
	
	void Disable()
	{
		for (int i = 0; i < _spriteRenderers.Length; i++)
		{
			// Lowers alpha by 0.75, so an opaque sprite ends at 0.25; ReEnable later resets it to
			// opaque white.
			_spriteRenderers[i].color -= new Color(0, 0, 0, 0.75f);
		}
		
		GetComponent<BoxCollider2D>().enabled = false;
	}

	void ControllerEnter2D(CharacterController2D controller)
	{
		// The flag stays set for the whole collapse cycle, so further landings do nothing until
		// ReEnable clears it.
		if (_playerHasGrounded)
		{
			return;
		}
		
		StartCoroutine("WaitAndCollapse");
	}
}
