using UnityEngine;

/// <summary>
/// An effect that follows its projectile and goes when the projectile is gone.
/// </summary>
public class EffectScript : MonoBehaviour {

	public GameObject bulletObj;

	void Update () {
		if (bulletObj == null)
			Destroy(gameObject);
		else
			transform.position = bulletObj.transform.position;
	}
}
