/*
 * Destroys its own object once its particle system has no live particles, checking once a second.
 * The first check comes a second after Start, which gives the system time to emit.
 */
using UnityEngine;
using System.Collections;

public class KillParticleSystem : MonoBehaviour
{
	ParticleSystem _particle;

    float _searchInterval = 1f;

    private void Awake()
	{
		_particle = GetComponent<ParticleSystem>();
	}
	
	void Start () 
	{
		StartCoroutine("CheckParticle");
	}
	
	IEnumerator CheckParticle()
	{
		while (true)
		{
			yield return new WaitForSeconds(_searchInterval);
			if (_particle.particleCount == 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
