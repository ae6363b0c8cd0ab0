/*
 * Drives a bullet for the four gun types: Init resets its state, attaches a pooled trail chosen by
 * gun type and turns the sprite child by -90 degrees. A ground hit, or drifting 25 units ahead of
 * the camera, sends the bullet back to the pool. A defence hit zeroes its velocity and raises
 * isStop, and FixedUpdate then waits 0.1 s before throwing it off with a random impulse scaled by
 * the saved impact speed.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class Bullet : Projectile
{
    float stopTime;
    bool isStop;
    Vector2 speed;
    float power;
    void FixedUpdate()
    {
        if(isStop==true)
        {
            // Counts the pause that HitDefence starts; after 0.1 s of fixed steps the bullet is
            // knocked away.
            stopTime += Time.fixedDeltaTime;
            if(stopTime>=0.1f)
            {
                isStop = false;
                Rigidbody2D.velocity = new Vector2(0, 0);
                rgdbody2D.bodyType = RigidbodyType2D.Dynamic;
                // Impulse scaled by the speed saved at impact: at speed 20, x falls in -4..4 and y
                // in -10..-4, so the bullet drops away.
                Rigidbody2D.AddForce(new Vector2(speed.magnitude * Random.Range(-0.2f, 0.2f), speed.magnitude * Random.Range(-0.5f, -0.2f)), ForceMode2D.Impulse);
            }
        }
    }

    #region  AbstProjectile Methods
    public override void Init(ProjectileData projectileData, Character parent, Vector2 shootVector)
    {
        base.Init(projectileData, parent, shootVector);
        // Bullets go back to the pool and are reused, so the stop timer and flags from the last
        // flight are cleared here.
        stopTime = 0;
        isStop = false;
        isHitDefence = false;
        gameObject.layer = LayerMask.NameToLayer("Weapon");
        GameObject trail = null;
        switch (character.WeaponData.weaponType)
        {
            case WeaponType.Gun0:
                trail = ResourceManager.Instance.GetObjectFromPool("Prefab/Particle/prefab/zidantuowei_1", true, 30);
                break;
            case WeaponType.Gun1:
                trail = ResourceManager.Instance.GetObjectFromPool("Prefab/Particle/prefab/zidantuowei_2", true, 30);
                break;
            case WeaponType.Gun2:
                trail = ResourceManager.Instance.GetObjectFromPool("Prefab/Particle/prefab/zidantuowei_3", true, 30);
                break;
                case WeaponType.Gun3:
                trail = ResourceManager.Instance.GetObjectFromPool("Prefab/Particle/prefab/zidantuowei_4", true, 30);
                break;
        }


        // Parented without keeping world values, then scale and position are reset so the trail
        // sits on the bullet's origin.
        trail.transform.SetParent(transform, false);
        trail.transform.localScale = Vector3.one;
        trail.transform.localPosition = Vector3.zero;
        trail.transform.Find("w").GetComponent<TrailRenderer>().sortingLayerName = "Particle";
        transform.Find("sprite").localRotation = Quaternion.Euler(0, 0, -90);
    }
    protected override bool CleanProjectle()
    {
        // Only distance ahead of the camera to the right counts: camera x 10 and bullet x 35 gives
        // 25, so the bullet is pooled and true is returned.
        if (transform.position.x - Camera.main.transform.position.x >= 25)
        {
            Debug.Log("clear");
            ResourceManager.Instance.ReturnObjectToPool(gameObject);
            return true;
        }
        return false;
    }
    public override void HitGround()
    {
        base.HitGround();
        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }

    public override void HitOpponent(Transform parent)
    {
        base.HitOpponent(parent);
        AudioManager.Instance.PlayRandomTone(ToneType.ReduceBlood1, 2);
        if (parent.gameObject.layer == LayerMask.NameToLayer("Defense")) return;
    }
    protected override void SetLayerMask()
    {

        targetGroundLayer = LayerMask.NameToLayer("GroundLine" + UnityEngine.Random.Range(0, 5));
        layerMask = 1 << LayerMask.NameToLayer("Opponent") | 1 << LayerMask.NameToLayer("Defence") | 1 << targetGroundLayer;
    }


    protected override void HitDefence(GameObject target)
    {
        // The impact velocity is kept for FixedUpdate, since the body's velocity is zeroed just
        // below.
        speed = Rigidbody2D.velocity;
        switch (character.WeaponData.weaponType)
        {
            case WeaponType.Gun0:
            case WeaponType.Gun1:
            case WeaponType.Gun2:
            case WeaponType.Gun3:
                speed = Rigidbody2D.velocity;
                gameObject.layer = LayerMask.NameToLayer("BrokenWeapon");
                Rigidbody2D.velocity = new Vector2(0, 0);
                rgdbody2D.bodyType = RigidbodyType2D.Dynamic;
                isHitDefence = true;
                // Starts the 0.1 s pause that FixedUpdate counts before the bounce.
                isStop = true;
                break;
            default:
                break;
        }
    }
    #endregion
}
