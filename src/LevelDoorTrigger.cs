/*
 * Links doors that share a doorId. Entering one raises OnPlayerEnteredTheDoor, and any other door
 * with the same id disables inputs, moves the player to its spawnPoint after teleportationDuration
 * and then enables inputs again. While the player is inside the trigger, a tap-to-enter prompt
 * fades in, and with a joystick connected the fire button calls EnterDoor. The entering door sets
 * _isEntering before it broadcasts, so it ignores its own event, and it clears the flag after the
 * same duration.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelDoorTrigger : MonoBehaviour
{
    public const float teleportationDuration = 0.25f;

    public static event Action<int> OnPlayerEnteredTheDoor;
    public static event Action<bool> ActivateInputs;

    public int doorId;
    public Transform spawnPoint;
    public SpriteRenderer tapToEnter;

    //hides
    Transform _player;
    bool _isEntering;
    bool _isPlayerInsideTrigger;

    private void Awake()
    {
        GetComponentInChildren<Canvas>().worldCamera = Camera.main;

        tapToEnter.color = new Color(1f, 1f, 1f, 0f);
    }

    private void OnEnable()
    {
        OnPlayerEnteredTheDoor += ChangePlayerPosition;
    }

    private void OnDisable()
    {
        OnPlayerEnteredTheDoor -= ChangePlayerPosition;
    }

    void Start()
    {
        _player = UnitySingleton<GameManager>.Instance.player;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            _isPlayerInsideTrigger = true;

            if (UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected)
            {
                StartCoroutine(EnterWithJoystick());
            }

            StartCoroutine(SpriteFade.FadeAlphaTo(
                tapToEnter, 
                1f, 
                0.35f,
                true,
                InterpolationType.Hermite));
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            _isPlayerInsideTrigger = false;
            
            StartCoroutine(SpriteFade.FadeAlphaTo(
                tapToEnter, 
                0f, 
                0.35f,
                true,
                InterpolationType.Hermite));
        }
    }

    public void EnterDoor()
    {
        // Blocks repeat entries until ReActivateDoor clears the flag 0.25 s later.
        if (!_isEntering)
        {
            _isEntering = true;
            ActivateDoor();
        }

    }



    IEnumerator EnableInputs()
    {
        yield return new WaitForSeconds(teleportationDuration);
        _player.position = spawnPoint.position;

        if (ActivateInputs != null)
        {
            ActivateInputs(true);
        }
    }

    IEnumerator EnterWithJoystick()
    {
        // Polls the fire button each frame, and the loop ends in the frame after the player leaves
        // the trigger.
        while (_isPlayerInsideTrigger)
        {
            if (UnitySingleton<InputManager>.Instance.FireButtonDown())
            {
                EnterDoor();
            }
            yield return null;
        }
    }

    void ActivateDoor()
    {
        StartCoroutine("ReActivateDoor");

        if (OnPlayerEnteredTheDoor != null)
        {
            OnPlayerEnteredTheDoor(doorId);
        }
    }

    void ChangePlayerPosition(int id)
    {
        // Only the partner door acts here, because the door being entered already has _isEntering
        // set to true.
        if (!_isEntering && id == doorId)
        {
            // EnableInputs waits teleportationDuration before moving the player, so inputs stay
            // off for 0.25 s.
            StartCoroutine("EnableInputs");

            if (ActivateInputs != null)
            {
                ActivateInputs(false);
            }
        }
    }

    IEnumerator ReActivateDoor()
    {
        yield return new WaitForSeconds(teleportationDuration);
        _isEntering = false;
    }
}
