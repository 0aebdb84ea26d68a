using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Pools of the level's effect objects (egg collision particles, explosions, ingredient ripples), kept off camera.
public class prefabManager : MonoBehaviour {

	[UnityEngine.Header("Effect Prefabs")]
	public GameObject ballCollision;
	public GameObject crossExplosion;
	public GameObject circularExplosion;
	public GameObject ingredientRipple;
	public GameObject ingredientColorlessRipple;

	[UnityEngine.Header("Pools")]
	public List<GameObject> ballCollisionParticleList = new List<GameObject>();
	public List<GameObject> crossExplosionAnimeList = new List<GameObject>();
	public List<GameObject> circularExplosionAnimeList = new List<GameObject>();
	public List<GameObject> ingredientRippleAnimeList = new List<GameObject>();
	public List<GameObject> ingredientColorlessRippleAnimeList = new List<GameObject>();

	[UnityEngine.Header("Pool Settings")]
	public int numOfObjsPerPool = 5;
	public Vector2 objDefaultPos = new Vector2(20, 0);
	public float defaultEffectDuration = 1f;	// when an effect has no clip or particle system to time it

	private Dictionary<GameObject, Coroutine> releases = new Dictionary<GameObject, Coroutine>();

	/// <summary>
	/// Each pool starts with numOfObjsPerPool inactive copies. A missing prefab leaves its pool
	/// empty, and useObject then has nothing to instantiate from.
	/// </summary>
	public void triggerStart () {
		fillPool(ballCollision, ballCollisionParticleList);
		fillPool(crossExplosion, crossExplosionAnimeList);
		fillPool(circularExplosion, circularExplosionAnimeList);
		fillPool(ingredientRipple, ingredientRippleAnimeList);
		fillPool(ingredientColorlessRipple, ingredientColorlessRippleAnimeList);
	}

	public GameObject useObject (GameObject prefab, List<GameObject> pool, Vector3 pos, string objType, bool recycleWhenFull) {
		// Destroyed objects compare equal to null in Unity, so they are dropped before one is
		// picked.
		pool.RemoveAll(obj => obj == null);

		GameObject targetObj = null;
		foreach (GameObject obj in pool) {
			if (isAvailable(obj)) {
				targetObj = obj;
				break;
			}
		}

		if (targetObj == null) {
			// With recycleWhenFull the oldest object is reused even while it is still playing.
			// Without it the pool grows past numOfObjsPerPool.
			if (recycleWhenFull && pool.Count > 0) {
				targetObj = pool[0];	// the one used longest ago
			} else {
				targetObj = createObj(prefab, pool);
			}
		}

		// most recently used at the end of the list
		pool.Remove(targetObj);
		// This keeps the list ordered from least to most recently used, which is what makes
		// pool[0] the oldest.
		pool.Add(targetObj);

		targetObj.transform.position = pos;

		// replay: re-activating restarts the object's animation and its scripts
		targetObj.SetActive(false);
		targetObj.SetActive(true);

		// isActive is set only after the reactivation so that isAvailable reports the object busy
		// from now on.
		chili chiliComponent = targetObj.GetComponent<chili>();
		if (chiliComponent != null) {
			chiliComponent.isActive = true;
		}
		explosion explosionComponent = targetObj.GetComponent<explosion>();
		if (explosionComponent != null) {
			explosionComponent.isActive = true;
		}

		float duration = defaultEffectDuration;
		// Only the exact strings "Animation" and "Particle" are timed; any other type falls back
		// to defaultEffectDuration.
		if (objType == "Animation") {
			duration = playAnimation(targetObj);
		} else if (objType == "Particle") {
			duration = playParticle(targetObj);
		} else {
			Debug.Log("prefabManager: unknown object type " + objType);
		}

		// a recycled object's earlier release would cut its new effect short
		if (releases.ContainsKey(targetObj)) {
			StopCoroutine(releases[targetObj]);
		}
		// At most one pending release per object, keyed by the object.
		releases[targetObj] = StartCoroutine(releaseObj(targetObj, duration));
		return targetObj;
	}

	private void fillPool (GameObject prefab, List<GameObject> pool) {
		if (prefab == null) {
			Debug.Log("prefabManager: missing prefab for a pool");
			return;
		}
		for (int i = 0; i < numOfObjsPerPool; i++) {
			GameObject obj = createObj(prefab, pool);
			obj.SetActive(false);
		}
	}

	private GameObject createObj (GameObject prefab, List<GameObject> pool) {
		GameObject obj = Instantiate(prefab, objDefaultPos, Quaternion.identity) as GameObject;
		obj.name = prefab.name;	// objProperties knows the pumpkin blast by its name
		pool.Add(obj);
		return obj;
	}

	private bool isAvailable (GameObject obj) {
		// An inactive object is always free. An active one with neither chili nor explosion stays
		// busy until releaseObj deactivates it.
		if (!obj.activeSelf) {
			return true;
		}
		// chili and explosion go back to their start position and clear isActive themselves
		chili chiliComponent = obj.GetComponent<chili>();
		if (chiliComponent != null) {
			return !chiliComponent.isActive;
		}
		explosion explosionComponent = obj.GetComponent<explosion>();
		if (explosionComponent != null) {
			return !explosionComponent.isActive;
		}
		return false;
	}

	// plays the object's first clip from the start; returns its length
	private float playAnimation (GameObject obj) {
		Animator animatorComponent = obj.GetComponent<Animator>();
		if (animatorComponent == null || animatorComponent.runtimeAnimatorController == null) {
			return defaultEffectDuration;
		}
		animatorComponent.enabled = true;
		AnimationClip[] clips = animatorComponent.runtimeAnimatorController.animationClips;
		if (clips == null || clips.Length == 0) {
			return defaultEffectDuration;
		}
		animatorComponent.Play(clips[0].name);
		return clips[0].length;
	}

	// plays every particle system of the object; returns how long the particles last
	private float playParticle (GameObject obj) {
		ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
		if (particleSystems.Length == 0) {
			return defaultEffectDuration;
		}
		float longest = 0f;
		foreach (ParticleSystem particleComponent in particleSystems) {
			particleComponent.Play();
			// A system with duration 2 and startLifetime 1.5 lasts 3.5 s. The longest system sets
			// the release time.
			float lifeTime = particleComponent.duration + particleComponent.startLifetime;
			if (lifeTime > longest) {
				longest = lifeTime;
			}
		}
		return longest;
	}

	// back to the pool once the effect has played
	private IEnumerator releaseObj (GameObject obj, float waitTime) {
		// WaitForSeconds runs on scaled time, so a timeScale of 0 holds the object out of the
		// pool.
		yield return new WaitForSeconds(waitTime);

		// The object may have been destroyed during the wait, for example by OnDestroy.
		if (obj == null) {
			yield break;
		}

		explosion explosionComponent = obj.GetComponent<explosion>();
		if (explosionComponent != null) {
			// the end of the blast clip: explosion moves itself back and clears isActive
			if (explosionComponent.isActive) {
				// This only raises the flag; explosion resets its own position and isActive, which
				// isAvailable relies on.
				explosionComponent.animationEnded = true;
			}
			yield break;
		}
		if (obj.GetComponent<chili>() != null) {
			yield break;	// chili moves itself back after its bullets (1 s)
		}

		obj.transform.position = objDefaultPos;
		obj.SetActive(false);
	}

	// chili and explosion keep themselves across scenes (DontDestroyOnLoad); the pools belong to this level
	void OnDestroy () {
		List<GameObject>[] pools = { ballCollisionParticleList, crossExplosionAnimeList, circularExplosionAnimeList, ingredientRippleAnimeList, ingredientColorlessRippleAnimeList };
		foreach (List<GameObject> pool in pools) {
			foreach (GameObject obj in pool) {
				if (obj != null) {
					Destroy(obj);
				}
			}
		}
	}
}
