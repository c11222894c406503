using UnityEngine;
using System.Collections;

/// <summary>
/// Per-projectile logic: computes damage once at spawn, then handles enemy, fox and back-wall hits,
/// bomb blasts, combo misses and a ground shadow that follows the projectile.
/// </summary>
public class BulletManager : MonoBehaviour {
	public GameObject effectPrefab;
	public GameObject ShadowPrefab;	// 해당 오브젝트 자체가 Plane이라 그림자 프리팹으로 빼줌
	private GameObject effectObj;
	private GameObject bulletShadow;

	public Vector3 hitPos;			// 이펙트 생성 위치
	public Vector3 shootDir;		// 슈팅 발사방향
	
	public GameObject bomb;			// 폭탄 프리팹
	public Vector3 bombTargetPos;	// 폭탄 타겟 포지션
	public float bulletPower;		// 총알의 파워

	public bool bBang;
	private bool bBombHit;			// 폭탄 총알이 몬스터에 맞았는지 체크용
	private bool bComboHitCheck;	// 몬스터에게 적중되는가 판별 => 콤보체크 때문에 추가
	public GameObject shotBullet_1;	// 샷 총알이 2방향일 때 갈라진 총알의 GameObject 변수
	public GameObject shotBullet_2;	// 샷 총알이 3방향일 때 갈라진 총알의 GameObject 변수

	public bool bShotBulletHitCheck;	// 샷 스킬 탄환이 적에게 맞았는지 체크용 => 콤보에서 사용하려고

	public int randomShootIndex;	// 슈팅무기 랜덤으로 쐈을 때, 무슨 슈팅무기 맞는지 체크

	public bool bBiggerItemMode;
	
	private Vector3 shadowPos;
	GameManager.bulletOption bulletOption;
	private Transform thisTransform;
	
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		// The option is read once at spawn, so a later change in GameManager does not affect
		// projectiles already flying.
		bulletOption = GameManager.Instance.currBulletOption;
		bBang = false;
		bBombHit = false;
		bComboHitCheck = false;
		bShotBulletHitCheck = false;
		// Must run after bulletOption is set, since the SHOT and PIERCE bonuses read it.
		SetBulletPower ();

		shadowPos = thisTransform.position;
		shadowPos.y -= 0.5f;
		bulletShadow = Instantiate (ShadowPrefab, shadowPos,ShadowPrefab.transform.rotation) as GameObject;

		if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.EGG){
			bulletShadow.transform.localScale *= 0.3f;
		} else {
			bulletShadow.transform.localScale *= 0.4f;
		}

		// bBiggerItemMode must be set before Start runs; it doubles the model and grows the shadow
		// by 1.8, on top of the 0.3 or 0.4 base.
		if(bBiggerItemMode){
			thisTransform.localScale *= 2.0f;
			bulletShadow.transform.localScale *= 1.8f;
		}

		if (bulletOption == GameManager.bulletOption.PIERCE && this.gameObject != null) {
			effectObj = Instantiate(effectPrefab, thisTransform.position, effectPrefab.transform.rotation) as GameObject;
			effectObj.transform.GetComponent<EffectScript>().bulletObj = this.gameObject;
			// A piercing projectile gets a smaller 0.5 box collider.
			this.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		} 
		else if(bulletOption == GameManager.bulletOption.BOMB) {
			SetBombColor();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The shadow follows the projectile half a unit below it every frame; it is a separate
		// object, so every destroy path must also destroy it.
		shadowPos = thisTransform.position;
		shadowPos.y -= 0.5f;
		bulletShadow.transform.position = shadowPos;

		if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.EGG){
			thisTransform.RotateAroundLocal (Vector3.up, 0.2f);
		} else {
			thisTransform.RotateAroundLocal (Vector3.forward, 0.2f);
		}

		if(bulletOption == GameManager.bulletOption.BOMB) {
			// A bomb goes off once when it reaches the target depth, or on the next frame after it
			// hits an enemy; bBang keeps it from going off again.
			if( (thisTransform.position.z >= bombTargetPos.z || bBombHit == true) && bBang == false) {
				if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.WEIGHT){
					thisTransform.GetChild(0).renderer.enabled = false;	// 폭탄 렌더링 끔!
				}
				else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.FRUIT ||
				        GameManager.Instance.currBulletGrade == GameManager.bulletGrade.TOOL){
					thisTransform.GetChild(randomShootIndex).renderer.enabled = false;	// 폭탄 렌더링 끔!
				} else {
					thisTransform.renderer.enabled = false;	// 폭탄 렌더링 끔!
				}

				// The blast stays where it went off; the enlarged scale below widens the collider
				// so nearby enemies are caught in the blast.
				thisTransform.rigidbody.velocity = new Vector3(0, 0, 0);	// 이동중이지 않도록 해줌

				if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.STONE) {
					thisTransform.localScale = new Vector3(20f, 20f, 20f);	// 돌멩이만 사이즈 키움
				} else {
					thisTransform.localScale = new Vector3(12f, 12f, 12f);	// 폭탄 런칭 후 폭발 스케일 키움
				}
				hitPos = thisTransform.position;		// 폭탄 이펙트 생성 위치 구탄
				
				BombEffect();

				bBang = true;			// 한번 터지는 효과를 내도록 함
				// The hit flag is cleared so the next frame takes the bBang branch and schedules
				// destruction.
				bBombHit = false;		// 콜라이더 적중유무를 다시 false로 바꿈
			} else if(bBang == true){
				// 콤보 체크를 한 적이 없으면 통과, 슬로우 상태가 아닐 때 콤보 추가하도록 제한 => 슬로우 상태일 때에는 콤보가 올라가는 걸 볼 수 없으므로!
					if(bComboHitCheck == false && PlayerController.Instance.bBiggerItemMode == false) {
						ScoreManager.Instance.CheckCombo(false, 0, 0);
					}
				// Started once: Update stops here, while the coroutine and the blast's triggers go on.
				StartCoroutine("DestroyBomb");
				enabled = false;
			}
		}
	}

	IEnumerator DestroyBomb() {		// 폭탄 Destroy
		yield return new WaitForSeconds(0.1f);
		Destroy (this.gameObject);										// 충돌 컬리더 있는 부모 파괴
		Destroy (bulletShadow.gameObject);								// 총알 그림자 파괴
		GameManager.Instance.SkillCountCheck ();						// 스킬 횟수 계산
	}

	void OnTriggerEnter(Collider _col) {
		if(_col.tag == "enemy")	{
			// Enemies in HITED state are ignored, so a projectile passing through their body does
			// not register.
			if(_col.transform.GetComponent<enemyManager>().currState != enemyManager.state.HITED) {	// HITED 상태는 배드엔딩으로 가는 상태인데 적 몸통을 거쳐가니까 충돌된다
				if (_col.transform.GetComponent<enemyManager>().bCanHit == false) {
					hitPos = thisTransform.position;
					EffectManager.Instance.ShowEffect(EffectManager.EFFECT.MISS, hitPos);
				} else {
					// A hit enemy marks the combo as hit, so the back wall does not later count it
					// as a miss.
					bComboHitCheck = true;
					if (bulletOption == GameManager.bulletOption.NORMAL) {
						Destroy (this.gameObject);
						Destroy (bulletShadow.gameObject);								// 총알 그림자 파괴
						GameManager.Instance.SkillCountCheck ();						// 스킬 횟수 계산
					} else if (bulletOption == GameManager.bulletOption.BOMB) {			// 폭탄 스킬이면 폭탄 렌더링을 끄고, 폭탄 콜라이더만 유지시킴
						// A bomb is not destroyed here; Update sees the flag and sets it off where
						// it is.
						bBombHit = true;												// 폭탄 총알이면 피격체크값만 참
					} else if (bulletOption == GameManager.bulletOption.SHOT) {			// 샷 스킬은 피격 후 총알 파괴
						bShotBulletHitCheck = true;										// 샷 스킬 총알이 콜라이더에 닿았으면 참
						// Shot projectiles that share a hit flag all get it, so a sibling reaching
						// the wall does not break the combo.
						if (shotBullet_1 != null) {
							shotBullet_1.GetComponent<BulletManager>().bShotBulletHitCheck = true;	// 슈팅 총알이 2방향일 때, 생성됐던 부모 총알을 참으로 바꿔줌!
						}
						if (shotBullet_2 != null) {
							shotBullet_2.GetComponent<BulletManager>().bShotBulletHitCheck = true;	// 슈팅 총알이 3방향일 때, 생성됐던 부모 총알을 참으로 바꿔줌!
						}
						Destroy (this.gameObject);
						Destroy (bulletShadow.gameObject);								// 총알 그림자 파괴
						GameManager.Instance.SkillCountCheck ();						// 스킬 횟수 계산
					}

					// Damage is passed through fields on enemyManager; BOMB and PIERCE projectiles
					// stay alive and can hit more targets.
					_col.GetComponent<enemyManager>().bHit = true;
					_col.GetComponent<enemyManager>().hitDamage = bulletPower;
					_col.GetComponent<enemyManager>().hitDir = shootDir;
					hitPos = thisTransform.position;
					ShowEffect();
				}
			}

		} else if(_col.tag == "fox") {
			// bEffHit lets each fox react only once, no matter how many projectiles overlap it.
			if(_col.transform.GetComponent<FoxManager>().bEffHit == false) {
				hitPos = thisTransform.position;
				bComboHitCheck = true;
				if (bulletOption == GameManager.bulletOption.BOMB) {
					BombEffect();
				} else {
					ShowEffect();
				}

				_col.transform.GetComponent<FoxManager>().bEffHit = true;
				if(bulletOption != GameManager.bulletOption.PIERCE) {
					Destroy (this.gameObject);
					Destroy (bulletShadow.gameObject);								// 총알 그림자 파괴
					GameManager.Instance.SkillCountCheck ();						// 스킬 횟수 계산
				}
			}

		} else if(_col.tag == "backWall") {
			// The back wall counts a miss only if this projectile hit nothing; in bigger-item mode
			// misses are never counted.
			if(bComboHitCheck == false) {	// 몬스터도 여우도 맞지않으면 후방 벽 충돌 체크를 함
				if(bulletOption == GameManager.bulletOption.SHOT) {
					if(bShotBulletHitCheck == false && PlayerController.Instance.bBiggerItemMode == false) {	// 샷 스킬이면 탄환 개별로 체크해서 콤보함
						ScoreManager.Instance.CheckCombo(false, 0, 0);
					}
				} else if(PlayerController.Instance.bBiggerItemMode == false) {	// 그 외의 총알들은 후방 벽 충돌 체크
					ScoreManager.Instance.CheckCombo(false, 0, 0);
				}
			}
			Destroy(this.gameObject);
			Destroy (bulletShadow.gameObject);								// 총알 그림자 파괴
			GameManager.Instance.SkillCountCheck ();						// 스킬 횟수 계산
		}
	}

	/// <summary>
	/// Base power depends on grade (50 + step × (level+1)) or is 500 for a bomb. The skill bonus is
	/// then applied, followed by the game level and bigger-item multipliers. For example, MACE at
	/// level 2 gives 50+25×3=125, and with gameLevel 20 that becomes 125×1.2=150.
	/// </summary>
	private void SetBulletPower() {
		if (GameManager.Instance.currBulletOption == GameManager.bulletOption.BOMB) {
			bulletPower = 500;
			int skillIndex_3 = DataManager.Instance.GetUnlockSkills(3);
			int skill_bonusPercent_3 = DataManager.Instance.skillUpgradePercentage[3, skillIndex_3];
			// A BOMB projectile keeps this power whatever its grade; the grade powers below are the
			// other branches.
			bulletPower = bulletPower*(100+skill_bonusPercent_3)/100;
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.STONE) {
			bulletPower = 50+20*(DataManager.Instance.GetWeaponLevel(0)+1);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.MACE) {
			bulletPower = 50+25*(DataManager.Instance.GetWeaponLevel(1)+1);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.WEIGHT) {
			bulletPower = 50+30*(DataManager.Instance.GetWeaponLevel(2)+1);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.EGG) {
			bulletPower = 50+35*(DataManager.Instance.GetWeaponLevel(3)+1);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.FRUIT) {
			bulletPower = 50+40*(DataManager.Instance.GetWeaponLevel(4)+1);
		}
		else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.TOOL) {
			bulletPower = 50+60*(DataManager.Instance.GetWeaponLevel(5)+1);
		}

		if(bulletOption == GameManager.bulletOption.SHOT) {
			int skillIndex_0 = DataManager.Instance.GetUnlockSkills(0);
			int skill_bonusPercent_0 = DataManager.Instance.skillUpgradePercentage[0, skillIndex_0];
			bulletPower = bulletPower*(100+skill_bonusPercent_0)/100;
		}
		else if(bulletOption == GameManager.bulletOption.PIERCE) {
			int skillIndex_1 = DataManager.Instance.GetUnlockSkills(1);
			int skill_bonusPercent_1 = DataManager.Instance.skillUpgradePercentage[1, skillIndex_1];
			bulletPower = bulletPower*(100+skill_bonusPercent_1)/100;
		}

		// The level adds one percent per game level, so level 0 leaves power unchanged.
		bulletPower *= (1+DataManager.Instance.gameLevel.Value/100f);	// 유저 레벨별로 파워를 증감시키는 곱연산자

		if(bBiggerItemMode){
			bulletPower *= 2f;
		}
	}

	void SetBombColor() {
		if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.WEIGHT){
			thisTransform.GetChild(0).renderer.material.SetColor("_Color", Color.red);		// 무게추일 때
		} else if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.FRUIT ||
		          GameManager.Instance.currBulletGrade == GameManager.bulletGrade.TOOL){
				thisTransform.GetChild(randomShootIndex).renderer.material.SetColor("_Color", Color.red);	// 나무열매, 도구일 때
		} else {
			thisTransform.renderer.material.SetColor("_Color", Color.red);					// 나머지 총알일 때
		}
	}

	void ShowEffect() {
		// The effect is pulled 2 units toward the camera so it draws in front of the target.
		hitPos.z -= 2f;
		
		if(GameManager.Instance.currBulletGrade == GameManager.bulletGrade.EGG) {
			EffectManager.Instance.ShowEffect(EffectManager.EFFECT.EGG_HIT, hitPos);
		} else {
			EffectManager.Instance.ShowEffect(EffectManager.EFFECT.HIT, hitPos);
		}
		SoundManager.Instance.PlayEffectSound (SoundManager.EFFECTLIST.HIT, 1f, 1f);	// 통합 사운드
	}
	
	void BombEffect() {
		// The blast effect is placed just above the ground no matter the height at which it goes
		// off.
		hitPos.y = 0.03f;
		EffectManager.Instance.ShowEffect(EffectManager.EFFECT.BOMB, hitPos);
		SoundManager.Instance.PlayEffectSound (SoundManager.EFFECTLIST.BOMB, 1f, 1f);
	}
}
