/*
 * Runs the tutorial as a per-frame state machine. Start builds the prompt prefab and shows the
 * move hint. Update then watches movement input, holds the player at x = -6 until a ragdoll enemy
 * dies, and keeps re-showing the shoot hint. Progress lives in the isStep flags and is mirrored
 * into GameData's teacherStep, which goes from Move to FirstAttack when the player reaches the
 * limit and to Attack on the first shot. Event-manager callbacks for kills, weapon pickup and
 * death change the flags from outside Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine.UI;

public class TeacherStage : MonoBehaviour {
    private int dir = 1;
    /// <summary>
    /// Set on the first frame of move input; Step3 does nothing until it is true.
    /// </summary>
    private bool isStep1Finish;
    private bool isStep2Finish;
    private bool isStep3Finish;
    private bool isStep4Finish;
    private bool isFirstShoot;
    private GameObject moveObj;
    private GameObject attackObj;
    private float stopTime;
    private float currStopTime;
    private float arrowShowInterval;
    private float currArrowTime;
    private GameObject moveAlert;
    private GameObject attackAlert;
    private GameObject killAlert;
    private Vector3 offsetArrowHand;
    private bool isPlayerDead;
    /// <summary>
    /// While true, the player cannot go past x = -6; a killed Ragdoll clears it.
    /// </summary>
    private bool isLimitMove;
    private Transform player;
    void OnEnable() {
        XJEventManager.Instance.AddListener(XJEventType.MonsterKilled, MonsterKilled);
        XJEventManager.Instance.AddListener(XJEventType.GetWeapon, GetWeapon);
        XJEventManager.Instance.AddListener(XJEventType.CharacterDead, CharacterDead);
    }

    void OnDisable() {
        XJEventManager.Instance.RemoveListener(XJEventType.MonsterKilled, MonsterKilled);
        XJEventManager.Instance.RemoveListener(XJEventType.GetWeapon, GetWeapon);
        XJEventManager.Instance.RemoveListener(XJEventType.CharacterDead, CharacterDead);
        // ShootTrigger is attached in Start, so it is detached here alongside the event-manager
        // listeners.
        GameData.Instance.dataUnion.mainCharacter.FireEvent -= ShootTrigger;
    }

    // Use this for initialization
    void Start () {
        // The main character must already exist in GameData when Start runs; its transform is
        // cached for the position checks and the clamp.
        player = GameData.Instance.dataUnion.mainCharacter.transform;
        GameData.Instance.dataUnion.teacherStep = TeacherStep.Move;
        GameData.Instance.dataUnion.mainCharacter.FireEvent += ShootTrigger;
        GameObject teacherObj = Resources.Load ("Prefab/Teacher/Teacher") as GameObject;
        GameObject teacher = GameObject.Instantiate (teacherObj);
        teacher.transform.SetParent(transform, false);
        teacher.transform.localScale = Vector3.one;
        // The prefab must contain children named Move, Attack, moveAlert, attackAlert and
        // killAlert, and each alert needs a Text component, otherwise these lookups throw.
        moveObj = teacher.transform.Find ("Move").gameObject;
        attackObj = teacher.transform.Find ("Attack").gameObject;
        dir = 1;
        stopTime = 0.6f;
        // PlayShootAnimation re-shows the shoot hint after this many seconds without a click.
        arrowShowInterval = 2.5f;
        GameData.Instance.dataUnion.teacherStep = TeacherStep.Move;
        moveAlert = teacher.transform.Find ("moveAlert").gameObject;
        moveAlert.GetComponent<Text>().text = LTLocalization.GetText ("84");
        attackAlert = teacher.transform.Find ("attackAlert").gameObject;
        attackAlert.GetComponent<Text>().text = LTLocalization.GetText ("85");
        killAlert = teacher.transform.Find ("killAlert").gameObject;
        killAlert.GetComponent<Text>().text = LTLocalization.GetText ("86");
        offsetArrowHand = new Vector3 (0, -30, 0);
        isLimitMove = true;
        Step1 ();
    }
	
	// Update is called once per frame
	void Update () {
        // Within a frame, Step2 records the first move input before Step3 checks position, and the
        // clamp runs last.
        Step2 ();
        Step3 ();
        if (!isPlayerDead) {
            PlayShootAnimation ();
        }
        LimitPlayerLocation ();
    }
	/// <summary>
	/// 第一步
	/// </summary>
	void Step1() {
		moveObj.SetActive (true);
		attackObj.SetActive (false);
	}

	void PlayHandAnimation() {
		
	}

	/// <summary>
	/// 第二步
	/// </summary>
	void Step2() {
        // Holding A or the left mouse button counts as moving; the first such frame completes step
        // 1 and hides the move hint.
        bool isMoveInput = Input.GetKey(KeyCode.A) || Input.GetMouseButton(0);
        if (isMoveInput && !isStep1Finish) {
            Debug.Log ("the step 1 is finish");
            isStep1Finish = true;
            moveObj.SetActive (false);
            moveAlert.SetActive (false);
        }
        // Until the limit is reached, any held input keeps the move hint hidden.
        if (isMoveInput && !isStep2Finish) {
            moveObj.SetActive (false);
            moveAlert.SetActive (false);
        }       
    }

    /// <summary>
	/// 第三步
	/// </summary>
	void Step3() {
		if (isStep1Finish) {
            // Once the limit is reached, or a ragdoll kill lifts it, this step stops touching the prompts.
            if (!isLimitMove || isStep2Finish) {
                return;
            }
			// LimitPlayerLocation holds x at -6, so this branch runs once, when the limit is reached.
			if (player.position.x <= -6) {
                Debug.Log ("the step 2 is finish");
				isStep2Finish = true;
				moveObj.SetActive (false);
				moveAlert.SetActive (false);
				attackObj.SetActive (true);
                dir = -1;
				currStopTime = 0f;
                GameData.Instance.dataUnion.teacherStep = TeacherStep.FirstAttack;
                moveAlert.SetActive(false);
                attackAlert.SetActive(true);
			} else {
                // Before the limit is reached, releasing the input brings the move hint back, so
                // it shows whenever the player stands still.
                if (Input.GetKey(KeyCode.A) || Input.GetMouseButton(0)) {
				    moveAlert.SetActive (false);
                    moveObj.SetActive(false);
                } else {
                    Debug.Log("11");
                    moveAlert.SetActive(true);
                    moveObj.SetActive(true);
                }
			}
		}

	}

	void PlayShootAnimation() {
        // && binds tighter than ||, so the hint cycles either between reaching the limit and the
        // kill, or at any time after a weapon is picked up.
        if (isStep2Finish && !isStep3Finish || isStep4Finish) {
            Debug.Log ("shoot....");
            currArrowTime += Time.deltaTime;
            // For example, with no click for 2.5 s the hint reappears and the timer restarts;
            // holding the left button resets the timer and hides the hint every frame.
            if (currArrowTime >= arrowShowInterval) {
                currArrowTime = 0;
                attackObj.SetActive(true);
                attackAlert.SetActive(true);
            }
            if (Input.GetMouseButton(0)) {
                currArrowTime = 0;
                attackObj.SetActive(false);
                attackAlert.SetActive(false);
            }
        }
    }

    void LimitPlayerLocation () {
        if (isLimitMove) {
            // Pushes the player back to x = -6 whenever they pass it, and shows the shoot hint
            // there.
            if (player.position.x < -6) {
                attackObj.SetActive(true);
                attackAlert.SetActive(true);
                player.position = new Vector3(-6, player.position.y, player.position.z);
            } 
        }
    }

    void ShootTrigger(object sender, System.EventArgs args) {
        // Only the first shot advances teacherStep to Attack and reveals the kill hint; every shot
        // hides the shoot hint and restarts its timer.
        if (!isFirstShoot) {
            isFirstShoot = true;
            GameData.Instance.dataUnion.teacherStep = TeacherStep.Attack;
            killAlert.SetActive(true);
            Debug.Log("the step 3 is finish");
        }
        attackObj.SetActive(false);
        attackAlert.SetActive(false);
        currArrowTime = 0;
    }

    void MonsterKilled(object sender, System.EventArgs args) {
        // The sender is cast without a check, so this event must be raised with a Character as
        // sender. Only a Ragdoll kill ends step 3 and lifts the movement limit.
        Character character = (Character)sender;
        if (character.CharacterType == CharacterType.Ragdoll) {
            moveAlert.SetActive(true);
            attackAlert.SetActive(false);
            attackObj.SetActive(false);
            isStep3Finish = true;
            isLimitMove = false;
        }
    }

    void GetWeapon(object sender, System.EventArgs args) {
        Debug.Log("attack alert");
        attackAlert.SetActive(true);
        moveAlert.SetActive(false);
        // Step 4 turns the periodic shoot hint back on in PlayShootAnimation.
        isStep4Finish = true;
    }

    void CharacterDead(object sender, System.EventArgs args) {
        // The sender is not examined; any CharacterDead event stops the shoot hint from being
        // re-shown.
        isPlayerDead = true;
        attackAlert.SetActive(false);
        attackObj.SetActive(false);
    }

    /// <summary>
    /// Waits one second, then starts a small shake on the main camera's CameraMove.
    /// </summary>
    IEnumerator ShackScreen() {
        yield return new WaitForSeconds(1);
        Camera.main.transform.GetComponent<CameraMove>().SetCameraSmallShake();
    }
}
