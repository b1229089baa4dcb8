/*
 * Turns off emission on every child particle system when enabled, then waits one frame and turns
 * emission back on and plays them.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;

	void OnEnable()
	{
		systems=GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem s in systems)
		{
			s.enableEmission=false;
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame ()
	{
		yield return null;
		foreach(ParticleSystem s in systems)
		{
			s.enableEmission=true;
			s.Play();
		}		
	}
}
