/*
 * Shrinks a boss health bar along x on each OnDecreaseBossHealth event, counting ten damage per
 * event against the health read in Start.
 */
using UnityEngine;

public class BossHealthbarController : MonoBehaviour {

    public RectTransform redBar;

    public int health { get; private set; }
    public float decreaseStep
    {
        // Scale per ten points; with health 100, health / 10 is the integer 10 and the step is
        // 0.1.
        get { return 1f /(health / 10); }
    }
    public float currentScale
    {
        get { return decreaseStep*(_currentHealth/10f); }
    }

    private float _currentHealth;
    private int _damageTaken = 0;

    private Vector3 _localScale = Vector3.one;

    private void OnEnable()
    {
        BossHealth.OnDecreaseBossHealth += DecreaseHealthBar;
    }

    private void OnDisable()
    {
        BossHealth.OnDecreaseBossHealth -= DecreaseHealthBar;
    }

    private void Start()
    {
        BossHealth bossHealth = FindObjectOfType<BossHealth>();

        if(bossHealth != null)
        {
            this.health = bossHealth.health;
        }
    }


    private void DecreaseHealthBar()
    {
        // With health 100, the first call leaves 90, giving an x scale of 0.1 × 9 = 0.9.
        _damageTaken += 10;
        _currentHealth = health - _damageTaken;
        _localScale.x = currentScale;
        redBar.localScale = _localScale;

    }

}
