/*
 * Keeps one support object for each bullet grade and shows the one that matches the current grade
 * during play. Start builds all of them hidden, and Update shows one each time the state enters
 * GAME or PAUSE and hides it in any other state.
 */
using UnityEngine;

public class BulletSupportScript : MonoBehaviour {
	
	/// <summary>
	/// Member order gives the supportObj index, so supportPrefabs must hold at least six entries in
	/// this same order.
	/// </summary>
	enum bullet {
		STONE,
		MACE,
		WEIGHT,
		EGG,
		FRUIT,
		TOOL
	};
		
	public GameObject[] supportPrefabs;
	private GameObject[] supportObj;
	private bullet curBullet;

	private bool bSetSupport;

	// Use this for initialization
	void Start () {
		bSetSupport = false;
		CreateSupports ();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.Instance.currState == GameManager.gameState.GAME || GameManager.Instance.currState == GameManager.gameState.PAUSE) {
			if (bSetSupport == false) {
				bSetSupport = true;
				SetSupport ();
			}
		} else {
			bSetSupport = false;
			// curBullet starts at STONE, so before any play this hides supportObj[0].
			supportObj[(int)curBullet].SetActive (false);
		}
	}

	void CreateSupports () {
		supportObj = new GameObject[supportPrefabs.Length];
		for(int i=0; i<supportObj.Length;i++){
			supportObj[i] = Instantiate(supportPrefabs[i], this.transform.position, supportPrefabs[i].transform.rotation) as GameObject;
			supportObj[i].SetActive(false);
		}
	}

	/// <summary>
	/// Runs once per stretch of play, so a grade change during GAME or PAUSE doesn't swap the shown
	/// object.
	/// </summary>
	void SetSupport() {
		if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.STONE) {
			curBullet = bullet.STONE;
			supportObj[0].SetActive (true);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.MACE) {
			curBullet = bullet.MACE;
			supportObj[1].SetActive(true);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.WEIGHT) {
			curBullet = bullet.WEIGHT;
			supportObj[2].SetActive (true);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.EGG) {
			curBullet = bullet.EGG;
			supportObj[3].SetActive(true);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.FRUIT) {
			curBullet = bullet.FRUIT;
			supportObj[4].SetActive(true);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.TOOL) {
			curBullet = bullet.TOOL;
			supportObj[5].SetActive(true);
		}
	}
}
