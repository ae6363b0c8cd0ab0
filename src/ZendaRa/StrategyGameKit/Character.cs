/*
 * Character is a pooled mob that, once Initialize runs, sets itself up as the player or as an
 * opponent from GameData and collects its Movement components. Each unpaused Update lets the AI,
 * if there is one, choose a State, and then DoUpdate runs. DoUpdate asks TransitionMovementControl
 * to pick the active movement: first an attack that wants to fire and still has ammo, else the
 * movement whose characterState matches State. It then runs that movement and copies its animation
 * state, which raises ChangeAnimationState only on a change. Damage lowers Blood and raises
 * events. Feet and side casts push the character out of geometry and zero the velocity into it.
 */
using UnityEngine;
using System;
using System.Linq;
using ZendaRa;
using DG.Tweening;



namespace ZendaRa.StrategyGameKit
{
    public class Character : PoolObject, IMob, IStrategy
    {

        public virtual Transform Transform
        {
            get { return myTransform; }
        }

        
        /// <summary>
        /// Comes from the active movement, so it can't be read before InitMovement has set
        /// activeMovement.
        /// </summary>
        public virtual int FacingDirection
        {
            get { return activeMovement.FacingDirection; }
        }
        
        
        
        public virtual AnimationState AnimationState
        {
            get => animationState;
            set
            {
                // The handler gets the new and the old state before the field changes. Setting the
                // same state every frame, as DoUpdate does, raises nothing.
                if (value != animationState)
                {
                    OnChangeAnimationState(value, animationState);
                    animationState = value;
                }
            }
        }

        public virtual Vector2 Velocity { get; set; }
        public virtual Vector2 PreviousVelocity { get; set; }
        public virtual CharacterState State { get; set; }

        public virtual int LastFacedDirection
        {
            get
            {
                // A facing of 0 is reported as 1, so callers that multiply by this value never get
                // zero.
                return currentFacingDirection != 0 ? currentFacingDirection : 1;
            }
            set
            {
                currentFacingDirection = value;
            }
        }

        public virtual Vector3 RightSidesPosition
        {
            get
            {
                // The point is offset toward the facing side. For example, facing -1 with
                // sideWidth 0.5 and sideHeight 1 gives position + (-0.5, 1, 0).
                return transform.position + new Vector3(LastFacedDirection * sideWidth, sideHeight, 0);
            }
        }

        public virtual bool Grounded
        {
            get { return grounded; }
        }

        public virtual int GroundLayer { get; protected set; }

        public virtual float Gravity
        {
            get { return customGravity; }
        }

        public virtual Movement CurrentMovement
        {
            get { return activeMovement; }
        }

        public virtual float Friction { get; set; }

        public virtual Transform CurrentTargetTransform
        {
            get
            {
                if (currentTarget == null)
                {
                    return null;
                }
                return currentTarget.transform;
            }
        }

        public virtual Character CurrentTarget
        {
            get
            {
                return currentTarget;
            }
        }
        
        

        public event EventHandler<AnimationEventArgs> ChangeAnimationState;

        public event EventHandler<EventArgs> SwitchFaceDireciton;

        public event EventHandler<EventArgs> DamagedEvent;

        public event EventHandler<EventArgs> DeadEvent;

        public event EventHandler<EventArgs> FireEvent;

        public event EventHandler<EventArgs> MoveDistanceEvent;

        /// <summary>
        /// Raises the event again with the stored args, without updating the states in them.
        /// </summary>
        public virtual void OnChangeAnimationState()
        {
            if (ChangeAnimationState != null)
            {
                ChangeAnimationState(this, animationEventArgs);
            }
        }
        
        public virtual void OnSwitchDirection()
        {
            if (SwitchFaceDireciton != null)
            {
                // Subscribers receive null as the event args.
                SwitchFaceDireciton(this, null);
            }
        }


        protected virtual void OnChangeAnimationState(AnimationState state, AnimationState previousState)
        {
            if (ChangeAnimationState != null)
            {
                // A single args object is reused for every change and updated in place, and only
                // when someone is listening.
                animationEventArgs.UpdateAnimationEventArgs(state, previousState);
                ChangeAnimationState(this, animationEventArgs);
            }
        }
        
        public virtual string CharacterId { get; set; }
        
        public virtual float MaxBlood { get; set; }
        
        public virtual float Blood { get; set; }
        
        public virtual CharacterType CharacterType { get; set; }
        

        public virtual float DefenceValue { get; set; }

        public virtual float AttackValue { get; set; }
        
        public virtual CharacterData CharacterData { get; set; }

        public virtual AnimationBridge AnimationBridge { get; set; }
        
        public virtual int SortingOrder { get; set; }
        
        
        
        /// <summary>
        /// InitMovement copies this into currentFacingDirection. The range allows 0, which
        /// LastFacedDirection reports as 1.
        /// </summary>
        [Range(-1, 1)]
        public int startFacingDirection = 1;

        /// <summary>
        /// Lowest allowed Velocity.y. AddVelocity, SetVelocityY and ApplyGravity all clamp to it.
        /// </summary>
        [HideInInspector]
        public float terminalVelocity = -15.0f; 
        /// <summary>
        /// Added to Velocity.y per second by ApplyGravity, and exposed as Gravity.
        /// </summary>
        [HideInInspector]
        public float customGravity = -15.0f;

        [Header("Interactions")]
        public bool continueMovementOnFall = false;
        /// <summary>
        /// Read by InitMovement, which collects the collider transforms, and by SwitchDirection,
        /// which mirrors them.
        /// </summary>
        public bool switchCollidersOnDirectionChange = false;

        [Space(10)]
        [Header("Collisions")]
        // What layers does this character collide with?
        public LayerMask geometryLayerMask;
        /// <summary>
        /// Used by both side casts. The foot cast uses geometryLayerMask instead.
        /// </summary>
        public LayerMask sideLayerMask;


        public AnimationState defaultAnimationState;
        public LayerMask currLayerMask;


        /// <summary>
        /// footCollider is built only when this is true at InitMovement. DoFeetCollisions checks it
        /// again before each use.
        /// </summary>
        [HideInInspector]
        public bool characterCanFall;
        [HideInInspector]
        public float feetHeight;
        /// <summary>
        /// Serves both as the foot cast's look-ahead and as the largest gap at which
        /// ApplyFeetCollisions still counts the character as grounded.
        /// </summary>
        [HideInInspector]
        public float groundedLookAhead;
        [HideInInspector]
        public float feetWidth;

        /// <summary>
        /// Both side casts exist only when this is true at InitMovement. ApplySideCollisions reads
        /// them without checking.
        /// </summary>
        [HideInInspector]
        public bool detectSideCollisions;
        [HideInInspector]
        public float sideHeight;
        [HideInInspector]
        public float sideWidth;
        
        
        /// <summary>
        /// Initialize replaces this with a fresh instance. UserInput and ApplySideCollisions write
        /// its horizontalDirection.
        /// </summary>
        public CharacterMoveDirection moveDirection;
        
        /// <summary>
        /// Set only for non-player characters in Initialize. Update and Damage skip it when it is
        /// null.
        /// </summary>
        [HideInInspector]
        public AI ai;
        
        

        protected Transform myTransform;
        protected AnimationState animationState;
        protected string overrideState;
        protected AnimationEventArgs animationEventArgs;
        protected DamageInfoEventArgs damageEventArgs;

        // Which way is the character facing?
        protected int currentFacingDirection;

        // An array to hold collider transforms that should be flipped on direction switches.
        protected Transform[] collidersForSwitching;


        // Used to determine if our feet are touching tiles.
        protected NoAllocationSmartcast footCollider;
        protected NoAllocationSmartcast rightSideCollider;
        protected NoAllocationSmartcast leftSideCollider;

        protected bool grounded;
        protected Character currentTarget;

        // The highest animation priority of any action during the current frame.
        protected int animationPriority;


        /// <summary>
        /// The first component of each type found by InitMovement. A field that is already set is
        /// kept on later InitMovement calls.
        /// </summary>
        protected Movement deathMovement;
        protected GroundMovement groundMovement;
        protected Movement airMovement;
        protected BlastUpMovement blastUpMovement;
        protected DamageMovement damageMovement;
        protected EatMovement eatMovement;

        protected SkillMovement skillMovement;

        //The current active movement state
        protected Movement activeMovement;
        /// <summary>
        /// Set when an attack fires and takes control. While it is non-null, no further attack is
        /// started and UserInput won't walk. FinishedAttack, ChangeWeapon and InitMovement clear
        /// it.
        /// </summary>
        protected Movement activeAttack;
        
        protected bool Active = true;

        //An array of all the movements this character has.
        protected Movement[] movements;


        /// <summary>
        /// The first Attacks component found by InitMovement, unless it was already assigned.
        /// </summary>
        protected Attacks attacks;
        public BlastUpMovement BlastUpMovement
        {
            get
            {
                return blastUpMovement;
            }
        }

        public DamageMovement DamageMovement
        {
            get
            {
                return damageMovement;
            }
        }

        public EatMovement EatMovement
        {
            get
            {
                return eatMovement;
            }
        }

        public SkillMovement SkillMovement
        {
            get
            {
                return skillMovement;
            }
        }

        
        public Movement ActiveAttack
        {
            get { return activeAttack; }
        }

        public Attacks Attacks
        {
            get { return attacks; }
            set { attacks = value; }
        }
        
        
        
        
        // ======================== others ======================== 
        
        
        BloodPanel bloodPanel;
        
        /// <summary>
        /// PushCharacter sets these. DoPush moves by pushSpeed each frame and uses up pushDistance.
        /// A side hit sets pushDistance to 0.
        /// </summary>
        float pushDistance;
        float pushSpeed;
        
        [HideInInspector]
        public MajorCharacterHurt hurtBody;
        /// <summary>
        /// UserInput measures touch distances from this bone, which Initialize finds for the
        /// player.
        /// </summary>
        [HideInInspector] public Spine.Unity.SkeletonUtilityBone leftArmRootBone;
        [HideInInspector] public Spine.Unity.SkeletonUtilityBone leftHandBone;
        [HideInInspector] public Spine.Unity.SkeletonUtilityBone rightHandBone;
        [HideInInspector] public Transform gunPointTransform0;
        [HideInInspector] public Transform gunPointTransform1;
        [HideInInspector] public Transform gunPointTransform2;
        [HideInInspector] public Transform gunPointTransform3;
        [HideInInspector] public Transform spearPointTransform;
        
        
        [HideInInspector] public Transform gunShellCasePointTransform0;
        [HideInInspector] public Transform gunShellCasePointTransform1;
        [HideInInspector] public Transform gunShellCasePointTransform2;
        [HideInInspector] public Transform gunShellCasePointTransform3;
        
        WeaponData weaponData;
        
        public WeaponData WeaponData{
            get { return weaponData; }
            set { weaponData = value; }
        }
         NPCData npcData;
        
        
        public NPCData NpcData
        {
            get { return npcData; }
        }

        
        /// <summary>
        /// Starts at the weapon's maxBulletNum in Initialize. TransitionMovementControl uses one
        /// for each attack.
        /// </summary>
        int currentWeaponCount;
        public int CurrentWeaponCount
        {
            get { return currentWeaponCount; }
            set { currentWeaponCount = value; }
        }
        int maxWeaponCount;
        public int MaxWeaponCount
        {
            get { return maxWeaponCount; }
        }

	    
        /// <summary>
        /// Rises by one for each Damage call that gets past the Blood check. The ShootMiss listener
        /// sets it back to 0.
        /// </summary>
        public virtual int ContinueShootCount { get; private set; }
        void ResetContineShootCounter(object sender, EventArgs args)
        {
            ContinueShootCount = 0;
        }
        
        int maxMoveDistance;
        public int MaxMoveDistance
        {
            get { return maxMoveDistance; }
        }
        int currentMoveDistance;
        public int CurrentMoveDistance
        {
            get { return currentMoveDistance; }
        }
        
        
        float minSpeed;
        public float MinSpeed
        {
            get { return minSpeed; }
            set { minSpeed = value; }
        }
        float maxSpeed;
        public float MaxSpeed
        {
            get { return maxSpeed; }
            set { maxSpeed = value; }
        }
 
        
        float provideCoin;
        public float ProvideCoin
        {
            get { return provideCoin; }
            set { provideCoin = value; }
        }

        
        protected const float DefaultSideLookAhead = 0.05f;
        /// <summary>
        /// Static, so every character and UserInput share one value. Changing it changes the touch
        /// threshold everywhere.
        /// </summary>
        public static float TRIGER_GAP = 3.5f;
        
        
        void OnEnable()
        {
            // The listener is added on enable and removed on disable, so a disabled pooled
            // character doesn't reset its counter on ShootMiss.
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.ShootMiss, ResetContineShootCounter);
        }

        void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.ShootMiss, ResetContineShootCounter);
        }
     
        void Update()
        {
            // While paused, both the AI and the movement update are skipped.
            if (TimeManager.Instance.IsPaused)
            {
	            return;
            }
            
            if (ai != null)
            {
                // State is chosen again when the AI timer fires or, failing that, when Sense
                // returns true. Otherwise the previous State carries over.
                if (ai.UpdateTimer())
                {
                    State = ai.Decide();
                }
                else if (ai.Sense())
                {
                    State = ai.Decide();
                }
            }
            
	        DoUpdate();
        }
        
        
        public virtual void Initialize(CharacterType characterType, string characterId)
        {
            this.CharacterType = characterType;
            // A fresh direction object, so a reused pooled character doesn't keep the direction
            // from its last use.
            moveDirection = new CharacterMoveDirection();
            if (characterType == CharacterType.Player)
            {
                this.State = CharacterState.EnterStage;
                this.name = "Player" + characterId;
                string currWeaponId = GameData.Instance.profileData.CurrWeaponId;
               
                
                // The Dictionary indexer throws KeyNotFoundException if the profile's weapon id
                // has no entry.
                weaponData = GameData.Instance.weaponDataDictionary[currWeaponId];
                currentWeaponCount = weaponData.maxBulletNum;
                // Adds an attack component that matches the weapon category; other categories add
                // none. This happens before InitMovement, so GetComponentsInChildren finds the new
                // component.
                switch (weaponData.weaponCategory)
                {
                    case WeaponCategory.Bow:
                        gameObject.AddComponent<ArcherAttack>();
                        break;
                    case WeaponCategory.Projectile:
                        gameObject.AddComponent<ProjectileAttack>();
                        break;
                    case WeaponCategory.Gun0:
                    case WeaponCategory.Gun1:
                    case WeaponCategory.Gun2:
                    case WeaponCategory.Gun3:
                        gameObject.AddComponent<GunAttack>();
                        break;
                }
                
                // Each of these hierarchy paths must exist under the player object. Find returns
                // null for a missing path, and GetComponent would then fail.
                hurtBody = transform.Find("skeleton/collider/shenzi").GetComponent<MajorCharacterHurt>();
                hurtBody.Init(this);
                leftArmRootBone = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_1").GetComponent<Spine.Unity.SkeletonUtilityBone>();
                leftHandBone = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_1/xiaobi1_1/xiaobi2_1/wuqi1").GetComponent<Spine.Unity.SkeletonUtilityBone>();
                rightHandBone = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0").GetComponent<Spine.Unity.SkeletonUtilityBone>();
                gunPointTransform0 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/muzzle0");
                gunPointTransform1 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/muzzle1");
                gunPointTransform2 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/muzzle2");
                gunPointTransform3 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/muzzle3");
                spearPointTransform = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/touzhidian");
                
                gunShellCasePointTransform0 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/danke0");
                gunShellCasePointTransform1 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/danke1");
                gunShellCasePointTransform2 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/danke2");
                gunShellCasePointTransform3 = transform.Find("skeleton/SkeletonUtility-Root/root/bone/shenzi/shenzi2/dabi0_0/xiaobi1_0/xiaobi2_0/wuqi0/danke3");    
                // Player health is kept on a 0 to 1 scale.
                Blood = 1.0f;
                MaxBlood = 1.0f;
                // Only the player gets touch control.
                this.gameObject.AddComponent<UserInput>();
            }
            else
            {
                State = CharacterState.EnterStage;
                moveDirection.horizontalDirection = Direction.Left;
                this.name = "Opponent" + characterId;
                
                // Opponent stats come from npcDataDictionary under characterId, which must be
                // present.
                npcData = GameData.Instance.npcDataDictionary[characterId];
                Blood = npcData.health;
                MaxBlood = Blood;
                
                minSpeed = npcData.minMoveSpeed;
                maxSpeed = npcData.maxMoveSpeed;

                provideCoin = npcData.provideCoin;
	            // Opponents must carry an AI component, which is given this character before use.
	            ai = gameObject.GetComponent<AI>();
                ai.Init(this);

                bloodPanel = GetComponent<BloodPanel>(); 
                // The blood panel starts full, with the current and max value both equal to
                // MaxBlood.
                bloodPanel.Init(this.gameObject.layer,MaxBlood,MaxBlood);
            }
            // Runs last, so the attack component added above is collected with the other
            // movements.
            InitMovement();
        }

	    /// <summary>
	    /// Overrides the starting health. It calls bloodPanel, which Initialize assigns only for
	    /// opponents.
	    /// </summary>
	    public virtual void SetInitHealth(float currBlood, float maxBlood)
	    {
		    MaxBlood = maxBlood;
		    Blood = currBlood;
		    bloodPanel.Init(this.gameObject.layer,Blood,MaxBlood);
	    }
	    
        
        /// <summary>
        /// Collects every Movement in this object and its children. It keeps the first one of each
        /// type and calls Init(this) on all of them, resets the active movement to ground movement,
        /// and builds the args objects and the collision casts.
        /// </summary>
        protected virtual void InitMovement()
        {
            myTransform = transform;

            movements = GetComponentsInChildren<Movement>();
                
            for (int i = 0; i < movements.Length; i++)
            {
                if(movements[i] is Attacks && attacks == null)
                {
                    attacks = (Attacks)movements[i];
                }

                if (movements[i] is DeathMovement && deathMovement == null)
                {
                    deathMovement = movements[i];
                }

                if (movements[i] is GroundMovement && groundMovement == null)
                {
                    groundMovement = (GroundMovement)movements[i];
                }

                if (movements[i] is AirMovement && airMovement == null)
                {
                    airMovement = movements[i];
                }

                if (movements[i] is BlastUpMovement && blastUpMovement == null)
                {
                    blastUpMovement = (BlastUpMovement)movements[i];
                }

                if (movements[i] is DamageMovement && damageMovement == null)
                {
                    damageMovement = (DamageMovement)movements[i];
                }

                if (movements[i] is EatMovement && eatMovement == null)
                {
                    eatMovement = (EatMovement)movements[i];
                }
                
                
                if (movements[i] is SkillMovement && skillMovement == null)
                {
                    skillMovement = (SkillMovement)movements[i];
                }
                movements[i].Init(this);
            }
            
            activeAttack = null;
            activeMovement = groundMovement;
 
            // These args must exist before the first AnimationState change, since
            // OnChangeAnimationState updates them in place.
            animationEventArgs = new AnimationEventArgs(AnimationState.NONE, AnimationState.NONE);
            damageEventArgs = new DamageInfoEventArgs();

            currentFacingDirection = startFacingDirection;

            if (switchCollidersOnDirectionChange)
            {
                collidersForSwitching = GetComponentsInChildren<Collider2D>().Select(c => c.transform).ToArray();
            }

            if (characterCanFall)
            {
                footCollider = new NoAllocationSmartcast();

                footCollider.Mob = this;
                footCollider.RaycastType = MyRaycastType.FOOT;
                // The foot cast's extent is feetWidth by feetHeight, with the look-ahead taken
                // from groundedLookAhead.
                footCollider.Extent = new Vector3(feetWidth, feetHeight);
                footCollider.Transform = transform;
                footCollider.LayerMask = geometryLayerMask;
                footCollider.LookAhead = groundedLookAhead;
            }
            
            if(detectSideCollisions)
            {
                rightSideCollider = new NoAllocationSmartcast();
                rightSideCollider.Mob = this;
                rightSideCollider.RaycastType = MyRaycastType.SIDE_RIGHT;
                rightSideCollider.Extent = new Vector3(sideWidth, 0);
                rightSideCollider.Transform = transform;
                rightSideCollider.LayerMask = sideLayerMask;
                rightSideCollider.LookAhead = DefaultSideLookAhead;

                leftSideCollider = new NoAllocationSmartcast();
                leftSideCollider.Mob = this;
                leftSideCollider.RaycastType = MyRaycastType.SIDE_LEFT;
                // The negative width points the left cast the other way from the right one.
                leftSideCollider.Extent = new Vector3(-sideWidth, 0);
                leftSideCollider.Transform = transform;
                leftSideCollider.LayerMask = sideLayerMask;
                leftSideCollider.LookAhead = DefaultSideLookAhead;
            }
        }




        /// <summary>
        /// The order matters. Control is chosen first, then the chosen movement moves, then its
        /// animation state and priority are copied for this frame.
        /// </summary>
        protected virtual void DoUpdate()
        {
            TransitionMovementControl();

            activeMovement.DoMove();

            animationPriority = activeMovement.AnimationPriority;
            AnimationState = activeMovement.AnimationState;
        }

        /// <summary>
        /// InitMovement resets activeMovement to groundMovement, so LosingControl goes to the
        /// ground movement. The given attack then becomes the active movement, with activeAttack
        /// left null so it can still fire.
        /// </summary>
        public void ChangeWeapon(Attacks attack)
        {
            InitMovement();
            
            
            activeMovement.LosingControl();
            attack.GainingControl();
            activeMovement = attack;
            activeAttack = null;
        }
        
        protected virtual void TransitionMovementControl()
        {
            // First step, if you are able to attack, do it!
            for (int i = 0; i < movements.Length; i++)
            {
                // Only enabled Attacks are checked, and only while no attack is active and State
                // is GroundWalk, Default or PrepareAttack.
                if(movements[i].enabled && movements[i] is Attacks && (activeAttack == null))
                {
                    if(State == CharacterState.GroundWalk || State == CharacterState.Default || State == CharacterState.PrepareAttack)
                    {
                        if((movements[i] as Attacks).WantsAttack())
                        {
                            // Reset sets State to Default and zeroes the velocity before ammo is
                            // checked, so this happens even when the count turns out to be empty.
                            Reset();
                            // Ammo rules: with a count of 3 the attack fires and leaves 2. At 1
                            // outside endless mode it fires, drops to 0 and posts weaponNumUseUp.
                            // In endless mode it fires and stays at 1. At 0 or below it returns at
                            // once.
                            if (currentWeaponCount == 1)
                            {
                                if (GameData.Instance.gameMode != GameMode.EndlessMode)
                                {
                                    currentWeaponCount--;
                                    Singleton<XJEventManager>.Instance.PostNotification(XJEventType.weaponNumUseUp, this,null);
                                }
                            }
                            else if(currentWeaponCount > 1)
                            {
                                currentWeaponCount--;
                            }
                            else
                            {
                                Debug.Log("return");
                                return;
                            }

                            //这里的移动的攻击必须放前面，否则远程武器的TransitionMovementControl中movements[i].GainingControl();会把状态转回移动状态
                            (movements[i] as Attacks).Attack();
                            if (FireEvent != null)
                            {
                                FireEvent(this, null);
                            }
                            // The attack takes control and becomes activeAttack only when it isn't
                            // already the active movement.
                            if (activeMovement != movements[i])
                            {
                                activeMovement.LosingControl();
                                movements[i].GainingControl();
                                activeMovement = movements[i];
                                activeAttack = movements[i];
                            }
                            // At most one attack fires per frame.
                            break;
                        }

                    }
                }
            }

            if (activeMovement != null && activeMovement.enabled)
            {
                // An enabled active movement may keep control, which skips the state-based
                // transitions below.
                if (activeMovement.ForceMaintainControl())
                {
                    return;
                }
            }
        

            // Second, if we aren't going to attack, Try to make a transition to the current requested state.
            for (int i = 0; i < movements.Length; i++)
            {
                // Any non-attack movement whose characterState equals State takes over. The loop
                // goes on after a switch, so if several movements share that state, the last one
                // in the array wins.
                if (State == movements[i].characterState && !(movements[i] is Attacks) && activeMovement != movements[i])
                {
	                // A true result from LosingControl blocks the switch and ends the method for
	                // this frame.
	                if (activeMovement.LosingControl())
	                {
		                return;
	                }

	                movements[i].GainingControl();
                    activeMovement = movements[i];
                }
            }
            
            // If we got here, and have no movement, use the default airborne or ground states.
            if (activeMovement == null)
            {
                // If we are moving upwards, transition to airborne.
                if (!grounded || Velocity.y > 0)
                {
                    // Falls back to air movement when not grounded or moving up, and to ground
                    // movement otherwise.
                    if (activeMovement == airMovement)
                    {
                        return;
                    }

                    activeMovement?.LosingControl();
                    airMovement.GainingControl();
                    activeMovement = airMovement;
                }
                else
                {
                    if (activeMovement == groundMovement)
                    {
                        return;
                    }

	                activeMovement?.LosingControl();
	                groundMovement.GainingControl();
                    activeMovement = groundMovement;
                }
            }
        }

        /// <summary>
        /// Mirrors each collected collider by negating its local x scale. collidersForSwitching
        /// exists only when switchCollidersOnDirectionChange was set at InitMovement.
        /// </summary>
        protected virtual void SwitchColliders()
        {
            for (int i = 0; i < collidersForSwitching.Length; i++)
            {
                collidersForSwitching[i].localScale = new Vector3(-collidersForSwitching[i].localScale.x, collidersForSwitching[i].localScale.y, collidersForSwitching[i].localScale.z);
            }
        }

        /// <summary>
        /// Gravity is applied only if the feet check just run left the character ungrounded.
        /// </summary>
        protected virtual void DoFeetCollisions()
        {
            if (characterCanFall)
            {
                ApplyFeetCollisions();

                if (!grounded)
                {
                    ApplyGravity();
                }
            }
        }


        /// <summary>
        /// The facing flips even when the character is dead or before InitMovement. Only the
        /// collider mirroring, the movement notifications and the event are skipped.
        /// </summary>
        public virtual void SwitchDirection()
        {
            currentFacingDirection *= -1;

            if (State == CharacterState.Dead || movements == null)
            {
	            return;
            }

            if (switchCollidersOnDirectionChange)
            {
                SwitchColliders();
            }

            for (int i = 0; i < movements.Length; i++)
            {
                movements[i].SwitchDirection();
            }

            OnSwitchDirection();
        }
        
        public virtual void Reset()
        {
            moveDirection.Reset();
            State = CharacterState.Default;
            SetVelocityX(0);
            SetVelocityY(0);
            // Re-enables the collider of the first CharacterHurtBox found, if there is one.
            CharacterHurtBox characterHurtBox = gameObject.GetComponentInChildren<CharacterHurtBox>();
            if (characterHurtBox != null && characterHurtBox.GetComponent<Collider2D>() != null)
            {
                characterHurtBox.GetComponent<Collider2D>().enabled = true;
            }
        }

        /// <summary>
        /// Switches straight to ground movement, without calling LosingControl or GainingControl.
        /// </summary>
        public virtual void FinishedAttack()
        {
            activeAttack = null;
            State = CharacterState.GroundWalk;
            activeMovement = groundMovement;
        }

        public virtual void Heal(int amount)
        {
        }

        public virtual void Damage(DamageInfo info, float damageAmount)
        {
            // Damage is ignored once Blood is at or below 0, so a dead character is never damaged
            // or killed twice.
            if (Blood <= 0.0f)
            {
                return;
            }

            ContinueShootCount++;
            // A Ragdoll always loses exactly 1. Others lose at least 2, so 0.5 becomes 2 while 5
            // stays 5.
            if (CharacterType == CharacterType.Ragdoll)
            {
                damageAmount = 1.0f;
            }
            else if (damageAmount <= 2.0)
            {
                damageAmount = 2.0f;
            }
            
           
            Blood -= damageAmount;
            bloodPanel.ChangeBlood(info.DamageBox.transform.position,Blood);
            if (DamagedEvent != null)
            {
                DamagedEvent(this, null);
            }
            // Kill is called here only for non-players. Opponents and Ragdolls also post
            // MonsterKilled. A character that survives passes the hit on to its AI.
            if (Blood <= 0.0f)
            {
                if (CharacterType != CharacterType.Player)
                {
                    Kill(info);

                    if (CharacterType == CharacterType.Opponent)
                    {
                        //更新杀怪数据
                        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.MonsterKilled, this,null);
                    }
                    if (CharacterType == CharacterType.Ragdoll)
                    {
                        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.MonsterKilled, this,
                            null);
                    }
                }
            }
            else
            {
                if (ai != null)
                {
                    ai.Damaged(info);
                }
            }
        }

       

        public float GetCoinReward()
        {
            return 1233;
        }

        /// <summary>
        /// The AI is told first. A player is set to Dead with Blood -1 and CharacterDead is posted.
        /// DeadEvent is raised for every character type.
        /// </summary>
        public virtual void Kill(DamageInfo info)
        {
            if (ai != null)
            {
                ai.Killed(info);
            }

            if (this.CharacterType == CharacterType.Player)
            {
                State = CharacterState.Dead;
                Blood = -1;
                Singleton<XJEventManager>.Instance.PostNotification(XJEventType.CharacterDead, this,null);
            }


            if (DeadEvent != null)
            {
                DeadEvent(this, null);
            }
        }
        

        public virtual void Translate(float x, float y, bool applyYTransformsInWorldSpace)
        {
            // With the flag set, y moves along the world axis and x along the object's own axis,
            // so a rotated or mirrored transform still moves vertically.
            if (applyYTransformsInWorldSpace)
            {
                myTransform.Translate(0, y, 0, Space.World);
                myTransform.Translate(x, 0, 0, Space.Self);
            }
            else
            {
                myTransform.Translate(x, y, 0, Space.Self);
            }
        }

        public virtual void AddVelocity(float x, float y)
        {
            // Only y is clamped. For example, with terminalVelocity -15, adding -3 to -14 gives
            // -15, not -17.
            Velocity = new Vector2(Velocity.x + x, Velocity.y + y);
            

            if (Velocity.y < terminalVelocity)
            {
                Velocity = new Vector2(Velocity.x, terminalVelocity);
            }
        }

        public virtual void SetVelocityX(float x)
        {
            Velocity = new Vector2(x, Velocity.y);
        }

        public virtual void SetVelocityY(float y)
        {
            Velocity = new Vector2(Velocity.x, y);

            if (Velocity.y < terminalVelocity)
            {
                Velocity = new Vector2(Velocity.x, terminalVelocity);
            }
        }

        public virtual void AddAnimationState(AnimationState state)
        {
            AnimationState = state;
        }

        public virtual void ApplyGravity()
        {
            // A gravity of -15 and a frame time of 0.02 add -0.3 to Velocity.y per frame. The
            // position then moves by the new y velocity times the frame time.
            this.AddVelocity(0, TimeManager.FrameTime * customGravity);
            
            if (Velocity.y < terminalVelocity)
            {
                SetVelocityY(terminalVelocity);
            }

            Translate(0, Velocity.y * TimeManager.FrameTime, false);
        }

        /// <summary>
        /// Needs footCollider, so it is valid only when characterCanFall was set at InitMovement.
        /// It finds the ground gap, sets grounded and GroundLayer, zeroes falling velocity, then
        /// pushes the character out of the ground or snaps it down.
        /// </summary>
        public virtual void ApplyFeetCollisions()
        {
            // How much do we need to correct our position afterwards?
            float offset = 0;

            float yTransformMagnitude = float.MaxValue;

            // Both are reset on every call, so GroundLayer stays -1 when the cast hits nothing
            // within range.
            GroundLayer = -1;
            grounded = false;
            RaycastHit2D hit = footCollider.GetRaycastHit();
            

            if (hit.collider != null)
            {
                // Scales the hit fraction over Length plus LookAhead and subtracts Length, giving
                // a negative value for overlap. With Length 1 and LookAhead 0.1, a fraction of 0.5
                // gives -0.45, and a fraction of 0.95 gives 0.045.
                float currentOffset = (hit.fraction) * (footCollider.Length + footCollider.LookAhead) - footCollider.Length;

                if (currentOffset < offset)
                {
                    offset = currentOffset;
                }

                // A gap of 0.045 against a groundedLookAhead of 0.1 counts as grounded. Any
                // overlap does too, since it is negative.
                if (currentOffset <= groundedLookAhead)
                {
                    grounded = true;

                    if (currentOffset < yTransformMagnitude)
                    {
                        yTransformMagnitude = currentOffset;
                    }

                    GroundLayer = hit.collider.gameObject.layer;
                }
            }


            if (grounded)
            {
                // Only a zero or downward velocity is zeroed, so an upward jump that starts on the
                // ground keeps its speed.
                if (Velocity.y <= 0)
                {
                    SetVelocityY(0);
                }
            }

            // Ahh!  We are in the ground somewhere we shouldn't be!  GET US OUT!!
            if (offset < 0)
            {
                // An offset of -0.45 moves the character up by 0.45. This takes priority over
                // snapping.
                Translate(0, -offset, false);
            }
            // Otherwise, are we trying to snap to the ground or not?
            else if (grounded && activeMovement.ShouldSnapToGround)
            {
                // Snapping moves down by the small positive gap along the world y axis.
                Translate(0, -yTransformMagnitude, true);
            }
        }
        

        /// <summary>
        /// Needs both side casts from InitMovement. A facing of 0 checks both sides. A hit stops
        /// horizontal input and cancels the push. The side with the deeper overlap pushes the
        /// character back, and any velocity into that side is zeroed.
        /// </summary>
        public virtual void ApplySideCollisions()
        {
            float offset = 0;
            int offsetFacingDirection = 0;

            RaycastHit2D hLeft = leftSideCollider.GetRaycastHit();
            RaycastHit2D hRight = rightSideCollider.GetRaycastHit();
            
            if (currentFacingDirection <= 0 || Velocity.x < 0)
            {
                if (hLeft.collider != null)
                {
                    this.moveDirection.horizontalDirection = Direction.None;
                    
                    pushDistance = 0.0f;

                    // The offset is negated so that overlap becomes positive. With Length 0.5,
                    // LookAhead 0.05 and a fraction of 0.5, the value is -0.225, which becomes
                    // 0.225.
                    float currentOffset = (hLeft.fraction) * (leftSideCollider.Length + leftSideCollider.LookAhead) - leftSideCollider.Length;

	                currentOffset *= -1.0f;
                    
                    if (currentOffset > offset)
                    {
                        offset = currentOffset;
                        offsetFacingDirection = -1;
                    }
                }
            }
            
            if (currentFacingDirection >= 0 || Velocity.x > 0)
            {
                if (hRight.collider != null)
                {
                    moveDirection.horizontalDirection = Direction.None;
                    
                    pushDistance = 0.0f;

                    float currentOffset = (hRight.fraction) * (rightSideCollider.Length + rightSideCollider.LookAhead) - rightSideCollider.Length;

                    currentOffset *= -1.0f;
                    
                    if (currentOffset > offset)
                    {
                        offset = currentOffset;
                        offsetFacingDirection = 1;
                    }
                }
            }
            

            if (offset > 0.0f)
            {
                // A right-side overlap of 0.225 moves the character -0.225 along its own x axis,
                // away from the wall.
                Translate(-offsetFacingDirection * offset, 0, false);
                if (offsetFacingDirection > 0)
                {
                    if (Velocity.x > 0)
                    {
                        SetVelocityX(0);
                    }
                }

                if (offsetFacingDirection < 0)
                {
                    if (Velocity.x < 0)
                    {
                        SetVelocityX(0);
                    }
                }
            }
        }

        public void PushCharacter(float distance, float time, int direction)
        {
            pushDistance = distance;
            // Speed is signed by direction. Distance 2, time 0.5 and direction -1 give -4 units
            // per second. A time of 0 makes the speed infinite.
            pushSpeed = (direction * distance / time);
        }

        private void DoPush()
        {
            // At -4 units per second with a frame time of 0.02, this moves -0.08, and pushDistance
            // drops from 2 to 1.92.
            float distanceToPushThisFrame = this.pushSpeed*TimeManager.FrameTime;

            Translate(distanceToPushThisFrame,0,false);

            this.pushDistance -= Mathf.Abs(distanceToPushThisFrame);
        }
    }
}
