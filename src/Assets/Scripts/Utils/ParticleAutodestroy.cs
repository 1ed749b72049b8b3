/*
 * Destroys its GameObject once the attached particle system is no longer alive, then invokes the
 * OnDestroy callback if one is set.
 */
using System;
using UnityEngine;

public class ParticleAutodestroy : MonoBehaviour {
	private ParticleSystem _system;
	private ParticleSystem system {
		get {
			if (_system == null) {
				_system = gameObject.GetComponent<ParticleSystem>();
			}
			return _system;
		}
	}

	public Action OnDestroy;

	void LateUpdate() {
		if (!system.IsAlive()) {
			Destroy(gameObject);
			if (OnDestroy != null) {
				OnDestroy();
			}
		}
	}
}
