using UnityEngine;

/// <summary>
/// The dog pack; bUseSazawhoo is set when the dog slot is used.
/// </summary>
public class PetManager : MonoBehaviour {

	public bool bUseSazawhoo;

	private static PetManager _instance;

	public static PetManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PetManager)) as PetManager;
				if (_instance == null)
					_instance = new GameObject("Pet Manager").AddComponent<PetManager>();
			}
			return _instance;
		}
	}
}
