/*
 * Pooled projectile shared by the player and opponents. CreateProjectile takes an instance from
 * the pool, places and rotates it along the shot, and calls Init, which resets per-shot state,
 * sets the velocity and schedules the return to the pool. Each Update tests the projectile's box
 * or circle shape at its position against layerMask and handles what it touches: ground stops it,
 * repeats and non-targets are skipped, and valid targets launch the configured damage boxes.
 * Subclasses fill layerMask and targetGroundLayer in SetLayerMask and decide what a hit does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// player and enymy common projectile
	/// </summary>
	public class Projectile : PoolObject {

	    protected Rigidbody2D rgdbody2D;
	    protected SpriteRenderer spriteRenderer;
	    protected Character character;
	    protected Collider2D collider2D;
		protected ProjectileData projectileData;
		/// <summary>
		/// Reused buffer for the overlap results; a single test reports at most MAX_HIT colliders.
		/// </summary>
		protected RaycastHit2D[] raycastHit2DArray;
		/// <summary>
		/// Damage box ids taken from projectileData.damageBoxs split on '|'. Each id is looked up
		/// in explosionBoxDataDictionary when it is launched.
		/// </summary>
		protected string[] damageBoxArray;
		/// <summary>
		/// Instance ids of characters already hit, so a target that stays overlapped over several
		/// frames is handled only once.
		/// </summary>
		protected HashSet<int> targetHashSet;
	    protected int targetGroundLayer;
		protected float duration;
		protected bool isHitDefence = false;
	    protected int layerMask;
		private int groundLayerId;
	    private int defenceLayerId;	//防御层id
		
		private const int MAX_HIT = 10;		//max hit target in explosion
		/// <summary>
		/// Number of targets pierced in DamagePass mode; reaching maxPassiveNum ends the pierce.
		/// </summary>
		private int currPassiveNum = 0;
	    public Rigidbody2D Rigidbody2D
		{
			get{return rgdbody2D;}
		}
		public SpriteRenderer SpriteRenderer
		{
			get{return spriteRenderer;}
		}
		public Character Character
		{
			get{return character;}
		}
	    public Collider2D Collider2D
		{
			get{return collider2D;}
		}
	    public ProjectileData ProjectileData
	    {
	        get { return projectileData; }
	    }
		/// <summary>
		/// Caches components once per pooled instance; the null checks keep existing references on
		/// repeat calls.
		/// </summary>
		public override void InitOnce ()
		{
			base.InitOnce ();

			if(rgdbody2D==null)
				rgdbody2D = GetComponent<Rigidbody2D>();

			if(spriteRenderer==null)
				spriteRenderer = GetComponentInChildren<SpriteRenderer>();

			if(collider2D==null)
				collider2D = GetComponentInChildren<Collider2D>();
		}

	    /// <summary>
	    /// Runs on every launch, including reuse of a pooled instance, so each per-shot field is
	    /// reset here.
	    /// </summary>
	    public virtual void Init(ProjectileData projectileData, Character parent, Vector2 shootVector)
	    {
	        enabled = true;
	        character = parent;
	        this.projectileData = projectileData;
	        // Travel time of the shot; for example, distance 20 at speed 10 gives 2 seconds.
	        duration = projectileData.distance/projectileData.speed;
	        rgdbody2D.bodyType = RigidbodyType2D.Static;
	        collider2D.enabled = true;
	        defenceLayerId = LayerMask.NameToLayer("Defence");
	        currPassiveNum = 0;
	        isHitDefence = false;
	        damageBoxArray = projectileData.damageBoxs.Split('|');
	        transform.localScale = Vector3.one;

	        if (targetHashSet == null)
	        {
	            targetHashSet = new HashSet<int>();
	        }
	        // Cleared on each launch so targets hit during a previous use of this pooled instance
	        // can be hit again.
	        targetHashSet.Clear();
	        
	        rgdbody2D.bodyType = RigidbodyType2D.Dynamic;
	        rgdbody2D.velocity = shootVector;

	        raycastHit2DArray = new RaycastHit2D[MAX_HIT];
	        // Must run before groundLayerId is copied, because subclasses set targetGroundLayer
	        // inside SetLayerMask.
	        SetLayerMask();

	        groundLayerId = targetGroundLayer;

	        spriteRenderer.sprite = parent.WeaponData.shootTexture;

	        // The timed return sends the projectile back to the pool even if it never hits
	        // anything. The delay comes from a global constant, not from duration.
	        StartCoroutine(DestroySelf(GameData.Instance.gloabalConstantData.projectileReturnTime));
	    }

	    IEnumerator DestroySelf(float time)
	    {
	        yield return new WaitForSeconds(time);
	        ResourceManager.Instance.ReturnObjectToPool(gameObject);
	    }

	    protected virtual void SetLayerMask()
	    {
	        
	    }

	    /// <summary>
	    /// Returns the projectile to the pool once it is 25 or more units to the right of the main
	    /// camera on x; only rightward distance counts. Returning true makes Update stop for this
	    /// frame.
	    /// </summary>
	    protected virtual bool CleanProjectle()
	    {
	        if ((transform.position.x - Camera.main.transform.position.x) >= 25f)
	        {
	            ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
	            return true;
	        }
	        return false;
	    }
	    private void Update()
	    {
	        if (CleanProjectle())
	        {
	            return;
	        }

	        if ((transform.position.x - Camera.main.transform.position.x) >= 25f)
	        {
	            Debug.Log("clear");
	            ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
	            return;
            }
            int hitCount = 0;

			// A cast with zero direction and zero distance acts as an overlap test at the current
			// position. The circle radius is half of boxSize.x, so boxSize (1.2, 0.4) gives 0.6.
			switch (projectileData.boxType)
            {
                case BoxType.Square:
                    hitCount = Physics2D.BoxCastNonAlloc(
                        new Vector2(transform.position.x, transform.position.y),
                        projectileData.boxSize,
                        0f,
                        Vector2.zero,
                        raycastHit2DArray,
                        0f,
                        layerMask);

		            break;
                case BoxType.Circle:
                    hitCount = Physics2D.CircleCastNonAlloc(
                        new Vector2(transform.position.x, transform.position.y), 
                        projectileData.boxSize.x / 2f, 
                        Vector2.zero, 
                        raycastHit2DArray,
                        0f,
                        layerMask);
		            break;
            }

			if(hitCount <= 0)
				return;

		    int instanceId = 0;
		    GameObject collidedObj = null;

            // Hits are handled in the order the cast returned them. A ground hit, or the defence
            // flag, ends processing for the whole frame, even if characters come later in the
            // array.
            for (int i = 0; i < hitCount; i++)
            {
                collidedObj = raycastHit2DArray[i].collider.gameObject;

                if (collidedObj.layer == groundLayerId)
                {
                    HitGround();
                    return;
                }
                if (isHitDefence)
                {
                    return;
                }
                CharacterHurtBox hurtBox = collidedObj.GetComponent<CharacterHurtBox>();
                // For opponent-targeted shots, the shooter's own hurt boxes are skipped.
                if (projectileData.targetType == TargetType.Opponent && hurtBox != null && hurtBox.Character == character)
                {
                    continue;
                }
                if (hurtBox == null)
                {
                    continue;
                }
                if (hurtBox.Character == null)
                {
                    continue;
                }
                instanceId = hurtBox.Character.GetInstanceID();
                // A character with several hurt boxes in the same result is handled only once.
                if (targetHashSet.Contains(instanceId))
				{
					continue;
                }
                targetHashSet.Add(instanceId);
                switch (projectileData.passThroughType)
                {
                    // NotPass launches the damage boxes at the struck hurt box, then calls
                    // HitDefence or HitOpponent. Both disable the component so Update stops.
                    case PassThroughType.NotPass:
                        targetHashSet.Clear();
                        // Started on the framework instance, so the damage box sequence runs
                        // independently of this projectile object's own state.
                        ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, hurtBox));
                        if (hurtBox.part == CharacterPart.Defense)
                        {
                            HitDefence(collidedObj);
                        }else
                        {
                            HitOpponent(hurtBox.transform);
                        }
                        return;
                    // Each new target increments currPassiveNum. Below maxPassiveNum, damage boxes
                    // launch without a hurt box, so no hit effect plays, and the projectile flies
                    // on. With maxPassiveNum 3, the third target gets the full hit and stops it.
                    // The return limits this to one new target per frame.
                    case PassThroughType.DamagePass:
                        currPassiveNum++;
                        if (currPassiveNum >= projectileData.maxPassiveNum)
                        {
                            currPassiveNum = 0;
                            targetHashSet.Clear();
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, hurtBox));
                            HitOpponent(hurtBox.transform);
                        }
                        else
                        {
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray));
                        }
                        return;
                }
            }
		}
		
		public static void CreateProjectile(ProjectileData projectileData, Character character, Vector3 basePosition, Vector3 shootVector, int direction)
        {
            var projectileObj = ResourceManager.Instance.GetObjectFromPool(projectileData.resourcePath, true, 20, typeof(Projectile), false);

	        // colliderStartOffset is defined for a shot pointing along +x and is rotated to the
	        // actual shot direction. For example, offset (1,0,0) with a straight-up shot starts
	        // the projectile 1 unit above basePosition.
	        var colliderPosition = Quaternion.FromToRotation(Vector3.right, shootVector) *
	                               projectileData.colliderStartOffset.normalized;
	        
	        projectileObj.transform.position = basePosition + colliderPosition * projectileData.colliderStartOffset.magnitude;
	        projectileObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, shootVector);
			
			// 调整箭头
			projectileObj.transform.GetChild(0).localPosition = projectileData.particleStartOffset;
			
            var projectileComp = projectileObj.GetComponent<Projectile>();
			
			// Init runs after placement so the first overlap test uses the final position.
			projectileComp.Init(projectileData, character, shootVector);
        }

		/// <summary>
		/// Lauchs the damage box.
		/// </summary>
		/// <returns>The damage box.</returns>
		/// <param name="damageBoxArray">Damage box array.</param>
		/// <param name="hurBox">Hur box.</param>
	    protected virtual IEnumerator LauchDamageBox(string[] damageBoxArray, CharacterHurtBox hurBox = null)
        {
            // Boxes launch in list order and each waits its own delayTime first, so delays add up:
            // delays 0.2 and 0.3 fire at 0.2 s and 0.5 s.
            for (int i = 0; i < damageBoxArray.Length; i++)
            {
                string damageBoxId = damageBoxArray[i];
                DamageBoxData damageBoxData = GameData.Instance.explosionBoxDataDictionary[damageBoxId];

                if (damageBoxData.delayTime > 0)
                {
                    yield return new WaitForSeconds(damageBoxData.delayTime);
                }

                // The position is read after the wait, so delayed boxes appear where the
                // projectile is at that moment.
                var basePosition = transform.position;

                // Init resets the scale to one, so this gives 1 unless the scale is flipped after
                // launch.
                var direction = transform.localScale.x > 0 ? 1 : -1;
                Vector3 colliderPosition = basePosition;

                // The hit effect plays only for a real hurt box that is not a defence part.
                // Pass-through launches pass null and play none.
                if (hurBox != null && hurBox.part != CharacterPart.Defense)
                {
                    ParticleManager.Instance.PlayEffect(damageBoxData.effectId, colliderPosition, character.transform, direction);
                }

                // The projectile's current velocity is passed to each damage box.
                DamageBox.CreateDamageBox(damageBoxData, character, colliderPosition, direction, new Vector3(rgdbody2D.velocity.x, rgdbody2D.velocity.y, 0), projectileData, hurBox);
				
            }
        }

	    /// <summary>
		/// Hits the ground.
		/// 命中地面
		/// </summary>
		public virtual void HitGround()
		{
			// Disabling the component stops Update, and the miss is announced as ShootMiss with
			// the shooter as sender.
			enabled = false;
			Singleton<XJEventManager>.Instance.PostNotification(XJEventType.ShootMiss, character,null);
		}

	    /// <summary>
	    /// 击中对手计算伤害
	    /// </summary>
	    /// <param name="parent"></param>
	    public virtual void HitOpponent(Transform parent)
	    {
	        // The base version only stops further hit checks; subclasses add the damage behaviour.
	        enabled = false;
	    }
		 
		/// <summary>
		/// 击中防守
		/// </summary>
		/// <param name="target">Target.</param>
		protected virtual void HitDefence(GameObject target)
		{
			enabled = false;
		}
	}
}
