/*
 * Drives one player character in a Photon networked game. The locally owned instance reads
 * joystick input each physics step and passes it to a state-selected handler. Remote copies ease
 * toward the position, rotation and velocities received in OnPhotonSerializeView. Assigning
 * PlayerStates swaps the movementStates delegate, so Move hands the axis values to Movement,
 * Attack, Rolling, MoveTarget, UpdateUsing, UpdateHooking or WaitOtherPlayer. Health is mirrored
 * from Core.pis and reduced through armour, while death, revival, animator parameters, layer
 * weights, weapon and clothes changes go out by RPC inside a room or are applied directly offline.
 * typeNetwork is -1 until Start sets 0 for the local or offline player and 1 for a remote copy,
 * and many methods branch on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IHealth and IDamage, so other code can damage it through DamageMessage and credit
/// kills to it through Killed.
/// </summary>
public class Player : Photon.MonoBehaviour, IHealth, IDamage {
    #region MovementStates


    /// <summary>
    /// Callback stored in useObject. It is invoked once, either when a timed use completes or when
    /// a move-to-target reaches its stop distance.
    /// </summary>
    public delegate void UseObject();

    /// <summary>
    /// Each value maps to one per-frame handler in the PlayerStates setter.
    /// </summary>
    public enum States {
        Defolt,
        Rolling,
        Attack,
        MoveTarget,
        Using,
        Hooking,
        Dead
    }


    #endregion

    /// <summary>
    /// Stays -1 until Start runs. After that it is 0 for the owned or offline player and 1 for a
    /// remote copy.
    /// </summary>
    public int typeNetwork = -1;
    /// <summary>
    /// Current movement scalar, refreshed every frame by SetSpeed. Remote copies also use it in
    /// FixedUpdate's snap threshold.
    /// </summary>
    private float speed = 6.0f;
    [SerializeField]
    private float speedMove = 6.0f;
    [SerializeField]
    private float speedRolling = 10.0f;
    public float speedRot = 2.0f;
    public float distLookTarget = 15.0f;
    /// <summary>
    /// Roll stamina capped at 100. A roll needs statusRolling minus _rollingOffset to stay above
    /// zero and costs that offset. With an offset of 10, rolls are allowed at 100, 90 … 20, nine in
    /// a row, leaving 10. It regenerates 5 per second in FixedUpdate.
    /// </summary>
    public float statusRolling = 100.0f;
    [SerializeField]
    private float rollingOffset = 10.0f;

    /// <summary>
    /// Candidates scanned by FindTargetForAttack. Null entries are skipped, and only Enemy or
    /// TutorialEnemy components count.
    /// </summary>
    public List<Transform> targets = new List<Transform>();
    /// <summary>
    /// Seconds during which FindTargetForAttack keeps returning the current targetNPS without
    /// rescanning the list.
    /// </summary>
    public float timeUpdateFindTarget = 0.5f;

    private Vector3 moveDirection = Vector3.zero;
    private Vector2 directionWeapon = Vector3.zero;
    public List<GameObject> nearObjects = new List<GameObject>();

    /// <summary>
    /// Shown clothing object per slot id. The fixed size of 5 means ids passed to _ChangeClothes
    /// must be 0 to 4.
    /// </summary>
    private GameObject[] clothes = new GameObject[5];

    private delegate void MovementStates(float x, float z);

    private Animator anim;
    private Rigidbody controller;
    [HideInInspector]
    public WeaponManager weapon;
    /// <summary>
    /// Assign only through PlayerStates, so the handler delegate stays in step with the stored
    /// state.
    /// </summary>
    private Player.States _playerStates;

    public Camera mainCamera;
    /// <summary>
    /// Captured in Start after the camera is detached. SetCamera keeps easing the camera toward
    /// player position plus this offset.
    /// </summary>
    private Vector3 offsetCamera;

    /// <summary>
    /// Overwritten by each SetMoveTarget call and read by MoveTarget.
    /// </summary>
    private float minDistTargetStop = 2.0f;

    [Header("Rolling")]
    [HideInInspector]
    public bool controlRolling = false;
    /// <summary>
    /// Time.time before which Rolling refuses a new roll. StopRolling sets it 0.5 seconds ahead.
    /// </summary>
    private float timeLastRolling = 0.0f;

    private Transform moveTragetTr;

    /// <summary>
    /// Holds a single callback: StartUsing and SetMoveTarget assign rather than add, and it is
    /// cleared when the action stops.
    /// </summary>
    private event UseObject useObject;

    [Header("Targets lookAt")]
    public LayerMask targetMask;
    public Transform targetNPS;
    [HideInInspector]
    public Quaternion startRot;

    /// <summary>
    /// Direction fixed when a roll starts. Rolling(x, z) ignores input and keeps moving along it
    /// until StopRolling clears it.
    /// </summary>
    private Vector3 lastMove;

    private float time = 0.0f;

    private Vector3 moveAnim = Vector3.zero;
    /// <summary>
    /// Called from Move each physics step. For the owned player, Start sets it to Movement, and
    /// PlayerStates assignments then swap it. It is never invoked on remote copies, because they
    /// skip Move.
    /// </summary>
    private event MovementStates movementStates;
    /// <summary>
    /// Next Time.time at which FindTargetForAttack will rescan targets.
    /// </summary>
    private float timeFind = 0.0f;

    public Player.States PlayerStates
    {
        get { return _playerStates; }
        // The switch installs the handler before the state is stored. Dead also makes the
        // rigidbody kinematic, and only AnimWakeUp turns that off again, for the owned player.
        set
        {
            switch (value)
            {
                case Player.States.Defolt:
                    movementStates = Movement;
                    break;
                case Player.States.Attack:
                    movementStates = Attack;
                    break;
                case Player.States.Rolling:
                    movementStates = Rolling;
                    break;
                case Player.States.MoveTarget:
                    movementStates = MoveTarget;
                    break;
                case Player.States.Using:
                    movementStates = UpdateUsing;
                    break;
                case Player.States.Hooking:
                    movementStates = UpdateHooking;
                    break;
                case Player.States.Dead:
                    movementStates = WaitOtherPlayer;
                    controller.isKinematic = true;
                    break;
            }
            _playerStates = value;
        }
    }

    /// <summary>
    /// For the owned player this mirrors Core.pis.health after every change. For remote copies it
    /// is overwritten by each received stream update.
    /// </summary>
    public float health
    {
        get;
        set;
    }

    public float maxHealth
    {
        get;
        set;
    }

    public Transform _transform
    {
        get { return transform; }
    }

    public float _speedMove
    {
        // Effective walk speed, passing the serialized base value through the speed ability in
        // Core.pis on every read.
        get { return Core.pis.speedUpAbility.GetValue(speedMove); }
    }

    public float _speedRolling
    {
        get { return Core.pis.rollingUpAbility.GetValue(speedRolling); }
    }

    public float _rollingOffset
    {
        // Stamina cost per roll after the endurance ability is applied to rollingOffset.
        get { return Core.pis.enduranceUpAbility.GetValue(rollingOffset); }
    }

    [HideInInspector]
    public bool individualHP
    {
        get;
        set;
    }



    /// <summary>
    /// Set true in Dead and false in AnimWakeUp.
    /// </summary>
    public bool die = false;

    public bool waitPlayer = false;

    public Camera cameraInv;

    public Transform pivotCam;

    public GameObject[] clothesAll;

    /// <summary>
    /// While true, MoveWithBtnAttack returns before setting velocity, so the rigidbody keeps
    /// whatever velocity it had.
    /// </summary>
    public bool onMovingTarget = false;

    private float height;

    public float GetSpeed()
    {
        return speed;
    }

    public ProceduralRoom curentRoom;

    private HealthBar hpBar;

    private AudioSource source;

    /// <summary>
    /// True while this player's copy is down and waiting. WaitOtherPlayer counts these flags across
    /// all players.
    /// </summary>
    public bool wait = false;

    [HideInInspector]
    public bool unbreakable = false;

    /// <summary>
    /// Duration of the current use action, set by StartUsing and compared against timeUpdateUsing.
    /// </summary>
    private float timeWait = 2.0f;
    private float timeUpdateUsing = 0.0f;

    private Transform hookTarget;
    private float speedHooking;

    [System.NonSerialized]
    public float lastUpdateTime;

    /// <summary>
    /// Caches components. The capsule height is later handed to the overhead health bar.
    /// </summary>
    void Awake()
    {
        typeNetwork = -1;
        anim = GetComponent<Animator>();
        weapon = GetComponent<WeaponManager>();
        controller = GetComponent<Rigidbody>();
        height = GetComponent<CapsuleCollider>().height;
        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The owned or offline branch: registers itself as Core.player, detaches and measures the
        // camera, installs Movement directly and loads health from Core.pis.
        if (PhotonNetwork.offlineMode || photonView.isMine)
        {
            typeNetwork = 0;
            Core.player = this;
            // In the tutorial, stats are reset and the item at index 26 of allItems is added and
            // used immediately.
            if (Core.tutorial != null)
            {
                Core.pis.Reset();

                FastItem tutorialWeapon = Core.inventory.allItems[26].GetFastItem();
                Core.pis.inventory.AddItem(tutorialWeapon, true);
                Core.pis.inventory.UseItem(tutorialWeapon, false);
            }
            if (mainCamera != null)
            {
                // Detaching while keeping world position lets SetCamera follow by lerp instead of
                // inheriting the player's rotation.
                mainCamera.transform.SetParent(null, true);
                offsetCamera = mainCamera.transform.position - transform.position;
            }

            // Set directly rather than through PlayerStates. _playerStates therefore keeps its
            // default, the first enum value Defolt.
            movementStates = Movement;


            Core.pis.inventory.UpdateEquipment();


            transform.rotation = startRot;

            health = Core.pis.health;
            maxHealth = Core.pis.maxHealth.Value;
        }
        else
        {
            typeNetwork = 1;
            // Remote branch: every child goes to layer 17. Both cameras and the FindEnemy child
            // are destroyed, so only the owned instance renders from its cameras and searches for
            // enemies.
            foreach (Transform t in transform.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = 17;
            }


            Destroy(mainCamera.gameObject);
            Destroy(cameraInv.gameObject);

            Destroy(transform.GetComponentInChildren<FindEnemy>().gameObject);
        }
    }

    /// <summary>
    /// Creates the overhead bar only once. It returns early while Core.hud is null, and FixedUpdate
    /// calls it every step on remote copies, so it keeps retrying until a HUD exists.
    /// </summary>
    public void HpBarInit()
    {
        if (Core.hud == null)
        {
            return;
        }
        if (hpBar == null)
        {
            hpBar = Core.hud.otherHealthBar.AddBar(photonView.owner.NickName, this, height, Core.hud.green);
        }
    }

    void FixedUpdate()
    {
        if (typeNetwork == 0)
        {
            Move();
            SetCamera();

            // Regenerates stamina at 5 per second, then clamps to 100 in case the step overshoots.
            if (statusRolling < 100)
            {
                statusRolling += Time.deltaTime * 5.0f;
            }
            if (statusRolling > 100.0f)
            {
                statusRolling = 100.0f;
            }
        }
        else
        {
            HpBarInit();
            Vector3 position;
            // Large gaps snap instead of lerping. With a send rate of 10 and speed 6, any error
            // above 60 units teleports, and smaller errors close by deltaTime times the rate each
            // step.
            if ((correctPlayerPos - transform.position).magnitude > (PhotonNetwork.sendRateOnSerialize * speed))
            {
                position = correctPlayerPos;
            }
            else
            {
                position = Vector3.Lerp(controller.position, correctPlayerPos, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
            }

            controller.position = position;
            controller.rotation = Quaternion.Lerp(controller.rotation, correctPlayerRot, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
            controller.angularVelocity = Vector3.Lerp(controller.angularVelocity, coorectAngularVelocity, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
            controller.velocity = Vector3.Lerp(controller.velocity, coorectVelocity, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
        }
    }

    public void SetPosintin(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Ends any attack, drops the upper animation layer, then enters Dead. Offline, the death
    /// screen shows at once. In a room, the other clients mark this copy as waiting, and the local
    /// death screen comes later from WaitOtherPlayer.
    /// </summary>
    public void Dead()
    {
        weapon.EndAnimationAttack();
        AnimSetBool("Shoot", false);
        AnimSetTrigget("Dead");
        SetLayersWeight(0);
        PlayerStates = States.Dead;
        die = true;

        if (!PhotonNetwork.inRoom)
        {
            Core.hud.ShowDead();
        }
        else
        {
            photonView.RPC("_WaitPlayers", PhotonTargets.Others);
        }
    }

    /// <summary>
    /// Runs every physics step while Dead and returns once the HUD already shows death.
    /// _WaitPlayers goes only to others, so this player's own wait flag stays false locally. The
    /// screen therefore appears when every other player is waiting: 3 players with 2 waiting gives
    /// 3 - 1 == 2. It also appears when playing alone.
    /// </summary>
    public void WaitOtherPlayer(float x, float z)
    {
        if (Core.onlineGame == null)
        {
            return;
        }
        if (Core.hud.dead)
        {
            return;
        }
        PlayerInfo[] players = Core.onlineGame.playersInfo;

        int waitingCount = 0;
        foreach (PlayerInfo pi in players)
        {

            if (pi.player.wait)
            {
                waitingCount++;
            }
        }

        if ((players.Length - 1) == waitingCount)
        {
            Core.hud.ShowDead();
        }

        if (players.Length == 1)
        {
            Core.hud.ShowDead();
        }
    }

    [PunRPC]
    public void _WaitPlayers()
    {
        gameObject.AddComponent<WaitOtherPlayer>();
        wait = true;
    }

    /// <summary>
    /// Revives the player on every client inside a room, including this one, or directly when
    /// offline.
    /// </summary>
    public void WakeUp()
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_WakeUp", PhotonTargets.All);
        }
        else
        {
            _WakeUp();
        }
    }

    [PunRPC]
    public void _WakeUp()
    {
        // The owned player sets stored health to 31 and plays the wake animation. Remote copies
        // set health and the bar to the same value. Every client then clears the waiting flag and
        // component.
        if (typeNetwork == 0)
        {
            AnimSetTrigget("WakeUp");

            Core.pis.health = 31;

            health = Core.pis.health;
        }
        else
        {
            health = 31;
            hpBar.SetHealth(31);
        }
        wait = false;
        if (gameObject.GetComponent<WaitOtherPlayer>())
        {
            Destroy(gameObject.GetComponent<WaitOtherPlayer>());
        }
    }

    /// <summary>
    /// Completes revival: restores layer weight, returns to Defolt and, for the owned player,
    /// re-enables physics that the Dead state made kinematic.
    /// </summary>
    public void AnimWakeUp()
    {
        SetLayersWeight(1);
        PlayerStates = States.Defolt;
        if (typeNetwork == 0)
        {
            controller.isKinematic = false;
            Core.player = this;
        }
        die = false;
    }

    public void ResetPlayer()
    {
        Core.pis.Reset();
    }

    /// <summary>
    /// Moves the camera a share of 5 × deltaTime of the remaining gap each step, so it trails the
    /// player smoothly.
    /// </summary>
    void SetCamera()
    {
        if (mainCamera == null)
        {
            return;
        }
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, transform.position + offsetCamera, 5 * Time.deltaTime);
    }

    void Move()
    {
        if (Core.hud == null)
        {
            return;
        }

        // A player above 0.5 on y is eased back toward y = 0 at speedMove per second.
        if (transform.position.y > 0.5)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0, transform.position.z), speedMove * Time.deltaTime);
        }

        // With inventory, settings or pause open, animation parameters are zeroed and velocity is
        // set to the downward-only default, so the player stands still.
        if (GameUI.acriveInventory || GameUI.acriveSetting || GameUI.pause)
        {
            AnimSetFloat("_x", 0);
            AnimSetFloat("_y", 0);
            AnimSetFloat("Direction", 0);

            ControllerMove(Vector3.zero);
        }
        else
        {
            // Speed is refreshed before the handler runs, so the handler uses the value for the
            // current state.
            SetSpeed();

            // Sampled once per step; the roll check in Rolling() reads this flag.
            controlRolling = JoystickManager.GetPressDown("Rolling");
            Vector2 coor = JoystickManager.GetAxis("Move");
            float x = coor.x;
            float z = coor.y;

            movementStates(x, z);
        }
    }

    /// <summary>
    /// Converts the stick axes into a camera-relative direction through pivotCam, then looks up an
    /// attack target along it. With a target, the animator gets strafe components in the player's
    /// local space. Without one, it gets only forward magnitude. The velocity is that direction
    /// times speed with 1 subtracted from y. ControllerMove subtracts another 1, so a full right
    /// stick at speed 6 gives about 6 horizontally and -2 vertically on a level pivot.
    /// </summary>
    void MoveWithBtnAttack(float x, float z)
    {

        if (onMovingTarget)
        {
            return;
        }

        moveDirection = new Vector3(x, 0, z);

        AnimSetFloat("Direction", moveDirection.magnitude);

        moveDirection = pivotCam.transform.TransformDirection(moveDirection);

        targetNPS = FindTargetForAttack(moveDirection.normalized);

        if (targetNPS != null)
        {
            Vector3 fwdAnim = transform.InverseTransformDirection(moveDirection.normalized);
            moveAnim = Vector3.Lerp(moveAnim, fwdAnim, Time.deltaTime * 3.0f);
            AnimSetFloat("_x", moveAnim.x);
            AnimSetFloat("_y", moveAnim.z);
        }
        else
        {
            moveAnim = Vector3.Lerp(moveAnim, moveDirection.normalized, Time.deltaTime * 5.0f);
            AnimSetFloat("_x", 0);
            AnimSetFloat("_y", moveAnim.magnitude);
        }

        moveDirection *= speed;

        ControllerMove(moveDirection - Vector3.up);
    }

    /// <summary>
    /// Default handler: moves, faces the target if there is one (otherwise the movement direction),
    /// then checks for a roll.
    /// </summary>
    void Movement(float x, float z)
    {        
        MoveWithBtnAttack(x, z);

        if (targetNPS != null)
        {
            Rotation(GetDirectionToTarget());
        }
        else
        {
            Rotation(moveDirection);
        }
        
        Rolling();
    }

    private void Rolling()
    {
        // A roll needs the button pressed this step, the cooldown past, and stamina left above
        // zero after paying the cost. Standing still rolls along the current facing.
        if (controlRolling && timeLastRolling < Time.time && (statusRolling - _rollingOffset) > 0)
        {
            Core.sound.SetAudio(GetComponent<AudioSource>(), Core.sound.audioRolling, true);
            if (moveDirection.Equals(Vector3.zero))
            {
                lastMove = transform.forward;
            }
            else
            {
                lastMove = moveDirection;
            }

            statusRolling -= _rollingOffset;
            PlayerStates = States.Rolling;
            AnimSetBool("Roll", true);
            SetLayersWeight(0);
        }
    }

    /// <summary>
    /// Same as Movement but never starts a roll.
    /// </summary>
    void Attack(float x,float z)
    {
        MoveWithBtnAttack(x, z);

        if(targetNPS != null)
        {
            Rotation(GetDirectionToTarget());
        }
        else
        {
            Rotation(moveDirection);
        }
    }

    /// <summary>
    /// Roll handler: input is ignored, and the player faces and moves along lastMove at the rolling
    /// speed until StopRolling runs.
    /// </summary>
    void Rolling(float x, float z)
    {  
        Rotation(lastMove.normalized);
        ControllerMove(lastMove.normalized * _speedRolling);
    }

    /// <summary>
    /// Ignored while a use is already running. It stores the callback and duration, starts the HUD
    /// progress display and halts movement.
    /// </summary>
    public void StartUsing(UseObject useObject, float timeWait, Transform target)
    {
        if(PlayerStates == States.Using)
        {
            return;
        }
        this.timeWait = timeWait;
        this.useObject = useObject;
        

        Core.hud.usingHUD.SetUsing(target, timeWait);
        PlayerStates = States.Using;
        

        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", 0);
        AnimSetFloat("Direction", 0);

        ControllerMove(Vector3.zero);
    }

    /// <summary>
    /// Any stick input cancels the use without invoking the callback. Otherwise deltaTime
    /// accumulates until timeWait is reached, so a timeWait of 2 completes after about two seconds
    /// of standing still.
    /// </summary>
    void UpdateUsing(float x, float z)
    {
        if (x != 0 || z != 0)
        {
            StopUsing(false);
            return;
        }

        timeUpdateUsing += Time.deltaTime;

        if (timeUpdateUsing >= timeWait)
        {
            StopUsing(true);
        }
    }

    public void StopUsing(bool completed)
    {
        // The state is reset before the callback, so a callback may start a different state.
        // useObject is cleared afterwards. DamageMessage calls this with false to interrupt a use.
        PlayerStates = States.Defolt;
        timeUpdateUsing = 0.0f;
        if (completed)
        {
            useObject();
        }
        useObject = null;
        Core.hud.usingHUD.StopUsing();
    }

    /// <summary>
    /// Walks straight at the target each step and cancels if the target is gone or the stick moves.
    /// The step's velocity is already applied before the input check cancels. Coming within
    /// minDistTargetStop invokes the callback, then stops with the Grab animation.
    /// </summary>
    void MoveTarget(float x, float z)
    {
        if(moveTragetTr == null)
        {
            StopMoveTarget(false);
            return;
        }

        moveDirection = moveTragetTr.position - transform.position;

        moveDirection = moveDirection.normalized;

        moveDirection *= speed;

        ControllerMove(moveDirection);

        moveAnim = Vector3.Lerp(moveAnim, moveDirection.normalized, Time.deltaTime * 5.0f);

        AnimSetFloat("Direction", speed);
        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", moveAnim.magnitude);

        Rotation(moveDirection);

        if (x != 0 || z != 0)
        {
            StopMoveTarget(false);
            return;
        }

        if( (transform.position - moveTragetTr.position).magnitude < minDistTargetStop)
        {
            useObject();
            StopMoveTarget(true);
        }
    }

    /// <summary>
    /// Velocity scales with the remaining offset, so the pull slows near the hook: 4 units away at
    /// speedHooking 2 gives 8 units per second. hookTarget must be set, and only StopHooking ends
    /// this state.
    /// </summary>
    void UpdateHooking(float x, float z)
    {
        moveDirection = hookTarget.position - transform.position;

        controller.velocity = moveDirection * speedHooking;

        AnimSetFloat("Direction", 0);
        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", 0);
    }

    /// <summary>
    /// Ignored while already moving to a target. Otherwise it stores the target, callback and stop
    /// distance, and switches state.
    /// </summary>
    public void SetMoveTarget(Transform target, float minDist, UseObject useObject)
    {
        if (PlayerStates == States.MoveTarget)
        {
            return;
        }
        moveTragetTr = target;

        this.useObject = useObject;
        minDistTargetStop = minDist;
        PlayerStates = States.MoveTarget;
    }

    public void StopMoveTarget(bool reached)
    {
        // A reached target plays Grab and drops the upper layer. StopGrab later restores it.
        PlayerStates = States.Defolt;
        if (reached)
        {
            AnimSetTrigget("Grab");
            SetLayersWeight(0);
        }
        moveTragetTr = null;
        useObject = null;
    }

    /// <summary>
    /// A ray from one unit above the player along the move direction, up to distLookTarget, makes
    /// any living Enemy it hits the current target. Inside the timeFind window that target is kept.
    /// Otherwise the nearest living Enemy or TutorialEnemy in targets is chosen, so candidates at 5
    /// and 12 with range 15 yield the one at 5. With none found, the previous target is kept unless
    /// it is now out of range.
    /// </summary>
    Transform FindTargetForAttack(Vector3 direction)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up, direction, out hit, distLookTarget))
        {
            if (hit.transform.GetComponent<Enemy>() && !hit.transform.GetComponent<Enemy>().die)
            {
                targetNPS = hit.transform;
            }
        }

        if (timeFind > Time.time && targetNPS != null)
        {
            return targetNPS;
        }
        Transform near = null;
        float neardist = distLookTarget;
        foreach (Transform t in targets)
        {
            if (t == null)
            {
                continue;
            }

            float dist = (t.position - transform.position).magnitude;

            if (t.GetComponent<Enemy>())
            {
                if (!t.GetComponent<Enemy>().die && neardist > dist)
                {
                    neardist = dist;
                    near = t.transform;
                }
            }
            else if (t.GetComponent<TutorialEnemy>())
            {
                if (!t.GetComponent<TutorialEnemy>().die && neardist > dist)
                {
                    neardist = dist;
                    near = t.transform;
                }
            }
        }

        if (near == null)
        {
            near = targetNPS;
        }
        

        if (near != null)
        {
            float dist = (transform.position - near.position).magnitude;

            if (dist > distLookTarget)
            {
                near = null;
            }
        }

        // Starts the reuse window. Callers assign the returned value to targetNPS.
        timeFind = Time.time + timeUpdateFindTarget;

        return near;
    }

    /// <summary>
    /// True when the target lies within about 78 degrees of forward (cosine 0.2). The cosine of two
    /// unit vectors never exceeds 1, so the upper bound of 1.6 never excludes anything.
    /// </summary>
    bool DotWithTarget(Transform target)
    {
        
        Vector3 forward = transform.forward;
        Vector3 directionTarget = (target.position - transform.position).normalized;

        float dot = Vector3.Dot(forward, directionTarget);

        return dot >= 0.2f && dot <= 1.6f;
    }

    /// <summary>
    /// Returns true when the first collider hit toward the target is on a layer set in targetMask.
    /// </summary>
    bool RaycastTarget(Transform target)
    {
        if (target == null)
        {
            return false;
        }

        bool value = false;

        RaycastHit hit;

        Physics.Raycast(transform.position, (target.position - transform.position).normalized, out hit, (int)targetMask);

        // Bit test on the hit object's layer: a layer of 9 gives 1 << 9 = 512, which passes only
        // if that bit is set in the mask.
        if (((int)targetMask & (1 << hit.transform.gameObject.layer)) == (1 << hit.transform.gameObject.layer))
        {
            value = true;
        }

        return value;
    }

    /// <summary>
    /// Inside a room, the weight change runs on every client, this one included. Offline it applies
    /// directly.
    /// </summary>
    void SetLayersWeight(int weight)
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_SetLayersWeight", PhotonTargets.All, weight);

        }
        else
        {
            _SetLayersWeight(weight);
        }
    }

    [PunRPC]
    public void _SetLayersWeight(int weight)
    {
        // While Dead, layer 1 is forced to 0 at once with no fade. Otherwise every running
        // coroutine on this component is stopped before the new fade starts.
        if (PlayerStates == States.Dead)
        {

            anim.SetLayerWeight(1, 0);
            return;
        }
        StopAllCoroutines();
        StartCoroutine(layersWeight(weight));
    }

    

    /// <summary>
    /// Every 0.02 seconds, the weight moves 10% of the remaining gap: from 0 toward 1 it goes 0.1,
    /// 0.19, 0.271 and so on. The loop ends once the weight equals the target.
    /// </summary>
    IEnumerator layersWeight(float _weight)
    {
        float weight = anim.GetLayerWeight(1);
        while (weight != _weight)
        {
            yield return new WaitForSeconds(0.02f);
            weight = Mathf.Lerp(weight, _weight, 0.1f);
            anim.SetLayerWeight(1, weight);
        }
    }

    /// <summary>
    /// Flattened to the horizontal plane. With no target it returns a zero vector, which Rotation
    /// ignores.
    /// </summary>
    Vector3 GetDirectionToTarget()
    {
        Vector3 res = new Vector3();
        if (targetNPS)
        {
            res = targetNPS.transform.position - transform.position;
            res = new Vector3(res.x, 0, res.z);
        }

        return res.normalized;
    }

    /// <summary>
    /// Twin-stick handler: moves only in Defolt or Attack. In Defolt it may roll without the
    /// cooldown or sound that Rolling() uses. In Attack it faces the camera-relative direction of
    /// the Attack stick when that stick is deflected.
    /// </summary>
    void MoveWithJoystickAttack(float x, float z)
    {

        if (PlayerStates == States.Defolt || PlayerStates == States.Attack)
        {
            moveDirection = new Vector3(x, 0, z);

            AnimSetFloat("Direction", moveDirection.magnitude);

            moveDirection = pivotCam.transform.TransformDirection(moveDirection);

            if (onMovingTarget)
            {
                return;
            }

            if (PlayerStates == States.Attack)
            {
                Vector3 fwdAnim = transform.InverseTransformDirection(moveDirection);
                AnimSetFloat("_x", fwdAnim.x);
                AnimSetFloat("_y", fwdAnim.z);
            }
            else
            {
                AnimSetFloat("_x", 0);
                AnimSetFloat("_y", moveDirection.magnitude);
            }
            moveDirection *= speed;

            ControllerMove(moveDirection - Vector3.up);
        }

        if (PlayerStates == States.Defolt)
        {
            Rotation(moveDirection);

            
            if (controlRolling && (statusRolling - _rollingOffset) > 0)
            {
                lastMove = moveDirection;
                statusRolling -= _rollingOffset;
                PlayerStates = States.Rolling;
                AnimSetBool("Roll", true);
            }
        }

        if (PlayerStates == States.Attack)
        {

            directionWeapon = JoystickManager.GetAxis("Attack");
            if (directionWeapon != Vector2.zero)
            {
                Vector3 directionCamera = new Vector3(directionWeapon.x, 0.0f, directionWeapon.y);
                directionCamera = pivotCam.transform.TransformDirection(directionCamera.normalized);
                Rotation(directionCamera);
            }
        }
    }

    /// <summary>
    /// Rolling uses the ability-adjusted rolling speed, and every other state uses the walk speed.
    /// </summary>
    public void SetSpeed()
    {
        switch (PlayerStates)
        {
            case States.Rolling:
                speed = _speedRolling;
                break;
            default:
                speed = _speedMove;
                break;
        }
    }

    public void Rotation(Vector3 vector, float factor = 3.0f)
    {
        // LookRotation cannot use a zero vector, so zero input leaves the facing unchanged. Each
        // step slerps by deltaTime × speedRot × factor: at 0.02, 2 and 3 that is 0.12 of the
        // remaining angle.
        if (vector == Vector3.zero)
        {
            return;
        }
        Quaternion dir = Quaternion.LookRotation(vector);
        transform.rotation = Quaternion.Slerp(transform.rotation, dir, Time.deltaTime * speedRot * factor);
    }

    /// <summary>
    /// Keeps nearObjects free of duplicates. Removing an absent object does nothing.
    /// </summary>
    public void AddObjects(GameObject obj)
    {
        if (!nearObjects.Contains(obj))
        {
            nearObjects.Add(obj);
        }
    }

    public void RemoveObjects(GameObject obj)
    {
        if (nearObjects.Contains(obj))
        {
            nearObjects.Remove(obj);
        }
    }

    /// <summary>
    /// Plays the Grab trigger. StopGrab restores the upper layer weight that grabbing lowered.
    /// </summary>
    public void GradItem()
    {
        AnimSetTrigget("Grab");
    }

    public void StopGrab()
    {
        SetLayersWeight(1);
    }

    /// <summary>
    /// Ends a roll, restores the layer weight and blocks the next roll for 0.5 seconds.
    /// </summary>
    public void StopRolling()
    {
        AnimSetBool("Roll", false);
        PlayerStates = States.Defolt;
        lastMove = Vector3.zero;
        SetLayersWeight(1);
        timeLastRolling = Time.time + 0.5f;

    }


    

    public void DamageMessage(float damage, IDamage killer)
    {
        // Only the owned player applies damage. Hits are ignored while unbreakable or dead, and a
        // rolling player takes no damage at all.
        if (typeNetwork == 1)
        {
            return;
        }

        if (unbreakable)
        {
            return;
        }

        if (PlayerStates == States.Dead)
        {
            return;
        }

        if (PlayerStates != States.Rolling)
        {
            // Armour reduces the hit before it is shown and subtracted. Falling to 0 or below
            // calls Dead.
            float reducedDamage = GetArmorDamage(damage);
            
            Core.hud.DamagePlayer(reducedDamage);
            
            Core.pis.health -= reducedDamage;

            health = Core.pis.health;

            if (Core.pis.health <= 0.0f)
            {
                Dead();
            }
        }

        // Being hit interrupts a timed use without invoking its callback.
        if (PlayerStates == States.Using)
        {
            StopUsing(false);
        }
    }

    /// <summary>
    /// Remote copies ignore kill credit. The owned player counts the kill and adds score.
    /// </summary>
    public void Killed(int score)
    {

        if (typeNetwork == 1)
        {
            return;
        }

        Core.pis.countKills++;
        Core.pis.PlusScore(score);
    }

    /// <summary>
    /// Direct health loss that skips armour, rolling and unbreakable, and checks only for the Dead
    /// state.
    /// </summary>
    public void MinusHealth(float damage)
    {
        if (PlayerStates == States.Dead)
        {
            return;
        }

        Core.pis.health -= damage;

        health = Core.pis.health;

        if (Core.pis.health <= 0.0f)
        {
            Dead();
        }
    }

    /// <summary>
    /// Others receive the serialized item buffered, so players who join later also get it. The
    /// local change is applied directly, not through the RPC.
    /// </summary>
    public void ChangeWeapon(FastItem item)
    {
        if (PhotonNetwork.inRoom)
        {
            byte[] itemBytes = Core.ToByteArray<FastItem>(item);

            photonView.RPC("_ChangeWeapon", PhotonTargets.OthersBuffered, itemBytes);

        }
        weapon.setChoose(item);
    }

    [PunRPC]
    public void _ChangeWeapon(byte[] itemBytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(itemBytes);
        weapon.setChoose(item);
    }

    /// <summary>
    /// Sent AllBuffered, so the owner applies the change through its own RPC as well. Offline it
    /// calls the handler directly.
    /// </summary>
    public void ChangeClothes(int id, FastItem item)
    {
        byte[] itemBytes = Core.ToByteArray<FastItem>(item);
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_ChangeClothes", PhotonTargets.AllBuffered, id, itemBytes);
        }
        else
        {
            _ChangeClothes(id, itemBytes);
        }
    }

    [PunRPC]
    public void _ChangeClothes(int id, byte[] itemBytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(itemBytes);
        // An empty item hides the slot. For the owned player, emptying the clothes slot resets
        // carrying weight to the default.
        if (item.Equals(FastItem.none))
        {
            if (clothes[id] != null)
            {
                clothes[id].SetActive(false);
            }
            if (id == (int)TypeClothes.clothes && typeNetwork == 0)
            {
                Core.pis.inventory.maxWeigth = Core.pis.inventory._defoltWeight;
            }

        }
        else
        {
            // Hides the previous object, shows the clothesAll entry at the item's indexClothes,
            // and for the owned player's clothes slot sets the carrying weight from the item's
            // maxWeight through the weight ability.
            if (clothes[id] != null && clothes[id].activeSelf)
            {
                clothes[id].SetActive(false);
            }
            clothes[id] = clothesAll[(item.GetItem()).indexClothes];
            clothes[id].SetActive(true);

            if (id == (int)TypeClothes.clothes && typeNetwork == 0)
            {
                Core.pis.inventory.maxWeigth = Core.pis.weightUpAbility.GetValue((item.GetItem()).maxWeight);
            }
        }
    }

    /// <summary>
    /// Equipment from index 2 onward absorbs the hit in turn, each piece taking its armour
    /// percentage of what is left. For 100 damage with armour 20 then 10, that is 100 - 20 = 80,
    /// then 80 - 8 = 72. Each piece loses status based on what it absorbed, and one reaching 0 is
    /// announced, unequipped and deleted.
    /// </summary>
    private float GetArmorDamage(float damage)
    {
        FastItem[] equipment = Core.pis.inventory.equipment;

        for (int i = 2; i < equipment.Length; i++)
        {
            FastItem item = equipment[i];
            if (!item.Equals(FastItem.none))
            {
                float armorValue = (damage / 100) * item.GetItem().getArmor();
                damage -= armorValue;
                item.status -= Core.pis.armorBrokerUpAbility.GetValue(armorValue * (item.GetItem()).strengthFactor);

                if (item.status <= 0.0f)
                {
                    ItemObject io = item.GetItem();
                    if (GameUI.messageBox != null)
                    {
                        GameUI.messageBox.Show(io.Name + " " + TORVORO.Localization.LocalizationManager.Localize("Hud.Break"), io.sprite);
                    }

                    Core.pis.inventory.DeleteEquipment(item);
                    Core.pis.inventory.DeleteItem(item);
                }

            }
        }

        return damage;
    }

    /// <summary>
    /// Sets velocity outright, with 1 subtracted from y, so even Vector3.zero yields a small
    /// downward push.
    /// </summary>
    public void ControllerMove(Vector3 direction)
    {
        controller.velocity = direction - Vector3.up;
    }

    public void SetCameraInventory(bool value)
    {
        cameraInv.gameObject.SetActive(value);
    }

    /// <summary>
    /// Stores the hook target and pull factor, then hands control to UpdateHooking.
    /// </summary>
    public void StartHook(Transform hook, float speedHooking)
    {
        hookTarget = hook;
        this.speedHooking = speedHooking;
        PlayerStates = States.Hooking;

    }

    public void StopHooking()
    {
        PlayerStates = States.Defolt;
        hookTarget = null;
    }

    #region Anim

    /// <summary>
    /// Unchanged values send nothing. Remote copies apply directly. The owner in a room broadcasts
    /// to all clients, itself included, and offline it applies directly. AnimSetBool and AnimSetInt
    /// follow the same order.
    /// </summary>
    public void AnimSetFloat(string key, float value)
    {
        if(anim.GetFloat(key) == value)
        {
            return;
        }
        if (typeNetwork == 1)
        {
            _AnimSetFloat(key, value);
            return;
        }

        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetFloat", PhotonTargets.All, key, value);

        }
        else
        {
            _AnimSetFloat(key, value);
        }
    }

    [PunRPC]
    public void _AnimSetFloat(string key, float value)
    {
        anim.SetFloat(key, value);
    }

    public void AnimSetBool(string key, bool value)
    {
        if (anim.GetBool(key) == value)
        {
            return;
        }
        if (typeNetwork == 1)
        {
            _AnimSetBool(key, value);
            return;
        }

        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetBool", PhotonTargets.All, key, value);

        }
        else
        {
            _AnimSetBool(key, value);
        }
    }

    [PunRPC]
    public void _AnimSetBool(string key, bool value)
    {
        anim.SetBool(key, value);
    }

    /// <summary>
    /// Triggers have no change check, so every call is sent or applied.
    /// </summary>
    public void AnimSetTrigget(string key)
    {
        if (typeNetwork == 1)
        {
            _AnimSetTrigget(key);
            return;
        }

        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetTrigget", PhotonTargets.All, key);

        }
        else
        {
            _AnimSetTrigget(key);
        }
    }

    [PunRPC]
    public void _AnimSetTrigget(string key)
    {
        anim.SetTrigger(key);
    }

    public void AnimSetInt(string key, int value)
    {
        if (anim.GetInteger(key) == value)
        {
            return;
        }
        if (typeNetwork == 1)
        {
            _AnimSetInt(key, value);
            return;
        }

        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetInt", PhotonTargets.All, key, value);

        }
        else
        {
            _AnimSetInt(key, value);
        }
    }

    [PunRPC]
    public void _AnimSetInt(string key, int value)
    {
        anim.SetInteger(key, value);
    }
    #endregion

    #region Network
    /// <summary>
    /// Until the first update arrives, FixedUpdate's snap branch places the remote copy at this
    /// far-away point.
    /// </summary>
    private Vector3 correctPlayerPos = new Vector3(-10000f, -10000f, 0f);  // We lerp towards this
    private Quaternion correctPlayerRot = Quaternion.identity;             // We lerp towards this
    private Vector3 coorectVelocity = new Vector3();
    private Vector3 coorectAngularVelocity = new Vector3();

    /// <summary>
    /// Write and read order must match exactly: position, rotation, velocity, angular velocity,
    /// health, max health. Received health also refreshes the overhead bar when it exists.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.connected)
        {
            return;
        }
        if (stream.isWriting)
        {
            stream.SendNext(controller.position);
            stream.SendNext(controller.rotation);
            stream.SendNext(controller.velocity);
            stream.SendNext(controller.angularVelocity);
            stream.SendNext(health);
            stream.SendNext(maxHealth);
        }
        else
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            coorectVelocity = (Vector3)stream.ReceiveNext();
            coorectAngularVelocity = (Vector3)stream.ReceiveNext();
            health = (float)stream.ReceiveNext();
            maxHealth = (float)stream.ReceiveNext();

            if (hpBar != null)
            {
                hpBar.SetHealth(health);
            }
        }

    }
    #endregion

    /// <summary>
    /// Removes this player's overhead bar from the HUD so it does not outlive the object.
    /// </summary>
    public void OnDestroy()
    {
        if (hpBar != null)
        {
            Core.hud.otherHealthBar.RemoveBar(hpBar);
        }
    }

    public void Step()
    {
        // Remote copies use received horizontal velocity, and the owned player uses stick input.
        // The footstep sound plays only when the chosen value is nonzero.
        Vector2 coor = typeNetwork == 1 ? new Vector2(coorectVelocity.x, coorectVelocity.z) : JoystickManager.GetAxis("Move");
        if (coor.x == 0 && coor.y == 0)
        {
            return;
        }
        Core.sound.SetOneShotPlay(source, step);
    }

    public AudioMix step;

}
