/*
 * Has no behaviour; exposes one Selectable, selectOnDown, assignable in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetGameAndSfxNavigation : MonoBehaviour
{
	public Selectable selectOnDown;
}
