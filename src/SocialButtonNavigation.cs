/*
 * Has no behaviour; exposes one Selectable, selectOnUp, assignable in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButtonNavigation : MonoBehaviour
{
	public Selectable selectOnUp;
}
