using UnityEngine;

/// <summary>
/// The slingshots: a new player and a level-up get MAX_NUM_SLINGSHOT of them.
/// </summary>
public class SlingshotManager : MonoBehaviour {

	public int MAX_NUM_SLINGSHOT = 5;

	private static SlingshotManager _instance;

	public static SlingshotManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SlingshotManager)) as SlingshotManager;
				if (_instance == null)
					_instance = new GameObject("Slingshot Manager").AddComponent<SlingshotManager>();
			}
			return _instance;
		}
	}
}
