using UnityEngine;

/// <summary>
/// The player: a mouse release during GAME, the showdown aside, fires the projectile from here toward the
/// released point (screen x, y aims at world ((x - 480) / 32, 1, y / 16)), spending a clip round or a skill round.
/// </summary>
public class PlayerController : MonoBehaviour {

	public bool bBiggerItemMode;
	public GameObject bulletPrefab;

	private const float SPEED = 40f;

	private static PlayerController _instance;

	public static PlayerController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PlayerController)) as PlayerController;
				if (_instance == null)
					_instance = new GameObject("Player").AddComponent<PlayerController>();
			}
			return _instance;
		}
	}

	void Update () {
		GameManager gm = GameManager.Instance;
		if (!Input.GetMouseButtonUp(0) || gm.currState != GameManager.gameState.GAME || gm.bPopup || UIGameController.Instance.bRevanging)
			return;

		GameManager.bulletOption opt = gm.currBulletOption;
		if (opt == GameManager.bulletOption.NULL) {
			if (gm.clipCounts <= 0) {
				if (gm.bulletCounts[0] <= 0)
					UIGameController.Instance.showBuyBullets();	// no base ammo left: the coin refill
				else if (DataManager.Instance.clipLevel == 0)
					UIGameController.Instance.showHint();		// a manual reload is due: a hint
				else
					gm.startReload();
				return;
			}
			gm.clipCounts--;
			// From clip level 1 the clip reloads itself when it runs empty.
			if (gm.clipCounts == 0 && DataManager.Instance.clipLevel > 0)
				gm.startReload();
		} else {
			if (gm.bulletCounts[(int)opt] <= 0) {
				gm.SkillCountCheck();
				return;
			}
			gm.bulletCounts[(int)opt]--;
			DataManager.Instance.setBulletCounts((int)opt - 1, gm.bulletCounts[(int)opt]);
			gm.skillUseCounts[(int)opt]++;
		}

		Vector3 mouse = Input.mousePosition;
		Vector3 target = new Vector3((mouse.x - Screen.width / 2) / 32f, 1f, mouse.y / 16f);
		Vector3 dir = (target - transform.position).normalized;
		if (opt == GameManager.bulletOption.SHOT) {
			// Three ways, 10 degrees apart; each knows the other two for the shared combo check.
			BulletManager mid = Fire(dir, target);
			BulletManager left = Fire(Turn(dir, -10f), target);
			BulletManager right = Fire(Turn(dir, 10f), target);
			mid.shotBullet_1 = left.gameObject;
			mid.shotBullet_2 = right.gameObject;
			left.shotBullet_1 = mid.gameObject;
			left.shotBullet_2 = right.gameObject;
			right.shotBullet_1 = mid.gameObject;
			right.shotBullet_2 = left.gameObject;
		} else {
			Fire(dir, target);
		}
	}

	// The projectile's fields are set before its Start runs.
	BulletManager Fire (Vector3 dir, Vector3 target) {
		GameObject obj = Instantiate(bulletPrefab, transform.position, bulletPrefab.transform.rotation) as GameObject;
		BulletManager bullet = obj.GetComponent<BulletManager>();
		bullet.shootDir = dir;
		bullet.bBiggerItemMode = bBiggerItemMode;
		bullet.bombTargetPos = target;
		GameManager.bulletGrade grade = GameManager.Instance.currBulletGrade;
		if (grade == GameManager.bulletGrade.FRUIT || grade == GameManager.bulletGrade.TOOL)
			bullet.randomShootIndex = Random.Range(0, obj.transform.childCount);
		obj.rigidbody.velocity = dir * SPEED;
		return bullet;
	}

	// The direction turned by degrees about the up axis.
	static Vector3 Turn (Vector3 v, float degrees) {
		double r = degrees * System.Math.PI / 180.0;
		float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
		return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
	}
}
