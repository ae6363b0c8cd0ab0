/*
 * Drives an arrow projectile: while the owning character's weapon type is Arrow, FixedUpdate keeps
 * the body facing its velocity, and each hit callback from the base projectile decides how the
 * arrow comes to rest. Ground and opponent hits swap in the broken texture, disable the collider
 * and make the body static, and opponent hits also parent the arrow to the target. A defence hit
 * moves it to the BrokenWeapon layer and knocks it backwards.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class Arrow : Projectile
{
    Vector2 speed;
    void FixedUpdate()
    {
        {
            if (character.WeaponData.weaponType == WeaponType.Arrow)
            {
                // The angle from the x axis to the velocity, as a z rotation in degrees; a
                // velocity of (1, 1) gives 45.
                rgdbody2D.rotation = Quaternion.FromToRotation(Vector3.right, rgdbody2D.velocity).eulerAngles.z;
            }
        }
    }

    #region  AbstProjectile Methods
    public override void Init(ProjectileData projectileData, Character parent, Vector2 shootVector)
    {
        base.Init(projectileData, parent, shootVector);
    }
    public override void HitGround()
    {
        base.HitGround();
        if (character.WeaponData.weaponType == WeaponType.Arrow)
        {
            Vector3 velocity = rgdbody2D.velocity;
            // Pushes the arrow half a unit further along its flight direction before it is frozen
            // in place.
            transform.localPosition += velocity.normalized * 0.5f;

            spriteRenderer.sortingLayerName = "bg";
            spriteRenderer.sortingOrder = 1;
            spriteRenderer.sprite = character.WeaponData.textureBroken;
            collider2D.enabled = false;
            rgdbody2D.bodyType = RigidbodyType2D.Static;
        }
    }

    public override void HitOpponent(Transform parent)
    {
        base.HitOpponent(parent);
        AudioManager.Instance.PlayRandomTone(ToneType.ReduceBlood1, 2);
        // A hit on this layer plays the sound but leaves the arrow flying.
        if (parent.gameObject.layer == LayerMask.NameToLayer("Defense")) return;
        if (character.WeaponData.weaponType == WeaponType.Arrow)
        {
            // Keeps the world position while becoming a child, so the stuck arrow then moves with
            // the opponent.
            transform.SetParent(parent, true);
            spriteRenderer.sortingLayerName = "opponent";
            spriteRenderer.sortingOrder = 1;
            if (character.WeaponData.weaponType == WeaponType.Arrow)
            {
                spriteRenderer.sprite = character.WeaponData.textureBroken;
            }
            collider2D.enabled = false;
            rgdbody2D.bodyType = RigidbodyType2D.Static;
            Collider2D colld = parent.gameObject.GetComponent<Collider2D>();
            if (colld is BoxCollider2D)
            {
                Vector2 size = (colld as BoxCollider2D).size;
                Vector2 offset = (colld as BoxCollider2D).offset;
                Vector3 localPosition = transform.transform.localPosition;
                // Clamps into the box collider's rectangle in the parent's local space; size (2,
                // 4) with offset (0, 1) limits x to -1..1 and y to -1..3.
                transform.transform.localPosition = new Vector3(Mathf.Clamp(localPosition.x, offset.x - size.x / 2, offset.x + size.x / 2),
              Mathf.Clamp(localPosition.y, offset.y - size.y / 2, offset.y + size.y / 2), localPosition.z);
            }
        }
    }
    protected override void SetLayerMask()
    {

        // Integer Range excludes the upper bound, so this picks one of GroundLine0 to GroundLine4.
        targetGroundLayer = LayerMask.NameToLayer("GroundLine" + UnityEngine.Random.Range(0, 5));
        layerMask = 1 << LayerMask.NameToLayer("Opponent") | 1 << LayerMask.NameToLayer("Defence") | 1 << targetGroundLayer;
    }
    protected override void HitDefence(GameObject target)
    {
        speed = Rigidbody2D.velocity;
        switch (character.WeaponData.weaponType)
        {
            case WeaponType.Arrow:
                speed = Rigidbody2D.velocity;
                gameObject.layer = LayerMask.NameToLayer("BrokenWeapon");
                Rigidbody2D.velocity = new Vector2(0, 0);
                // Knocks the arrow backwards along x in proportion to its impact speed; at speed
                // 10 the force is (-80, -2).
                Rigidbody2D.AddForce(new Vector2(speed.magnitude * -8, speed.magnitude * -0.2f));
                isHitDefence = true;
                break;
            default:
                break;
        }
    }

    #endregion
}
