using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A wolf: walks toward the sheep at z 0 during GAME, the showdown aside, and takes the damage that a
/// projectile or the dogs hand over through bHit, hitDamage and hitDir.
/// </summary>
public class enemyManager : MonoBehaviour {

	public enum state { WALK, HITED }

	// The wolves on the field, for the dogs.
	public static List<enemyManager> wolves = new List<enemyManager>();

	public state currState = state.WALK;
	public bool bCanHit = true;
	public bool bHit;
	public float hitDamage;
	public Vector3 hitDir;
	public float health = 100f;
	public float speed;
	public int score = 100;
	public int coins = 10;

	void Start () {
		wolves.Add(this);
	}

	void Update () {
		if (currState == state.HITED)
			return;
		GameManager gm = GameManager.Instance;
		if (bHit) {
			bHit = false;
			health -= hitDamage;
			if (health <= 0f) {
				currState = state.HITED;
				wolves.Remove(this);
				gm.p_hitWolfNum.Value++;
				DataManager.Instance.killWolfTotal++;
				// Every fourth wolf saves a sheep, as the achievements pair 50 and 200 sheep with 200 and 800 wolves.
				if (gm.p_hitWolfNum.Value % 4 == 0) {
					gm.p_saveSheep.Value++;
					DataManager.Instance.rescueTotal++;
				}
				if (gm.extraBulletsCounts < 50)
					gm.extraBulletsCounts++;
				ScoreManager.Instance.CheckCombo(true, score, coins);
				Destroy(gameObject, 1f);
				return;
			}
		}
		if (gm.currState == GameManager.gameState.GAME && !UIGameController.Instance.bRevanging) {
			Vector3 pos = transform.position;
			pos.z -= speed * Time.deltaTime;
			transform.position = pos;
			// A wolf that reaches the sheep starts the showdown and leaves with its sheep.
			if (pos.z <= 0f) {
				wolves.Remove(this);
				gm.wolfArrived();
				Destroy(gameObject);
			}
		}
	}
}
