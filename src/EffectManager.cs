using UnityEngine;

/// <summary>
/// Shows an effect's prefab at a place for a second.
/// </summary>
public class EffectManager : MonoBehaviour {

	public enum EFFECT { HIT, EGG_HIT, MISS, BOMB }

	// Indexed by EFFECT.
	public GameObject[] effectPrefabs;

	private static EffectManager _instance;

	public static EffectManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(EffectManager)) as EffectManager;
				if (_instance == null)
					_instance = new GameObject("Effect Manager").AddComponent<EffectManager>();
			}
			return _instance;
		}
	}

	public void ShowEffect (EFFECT effect, Vector3 pos) {
		GameObject prefab = effectPrefabs[(int)effect];
		GameObject obj = Instantiate(prefab, pos, prefab.transform.rotation) as GameObject;
		Destroy(obj, 1f);
	}
}
