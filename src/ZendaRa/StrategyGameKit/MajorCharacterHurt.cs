/*
 * The player's hurt box (skeleton/collider/shenzi). Each frame, the way DamageBox finds its
 * targets, it casts the shape of its own collider against the Opponent layer; a living enemy found
 * there has reached the player and kills it, which the fight turns into its characterDead end.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class MajorCharacterHurt : MonoBehaviour
    {
        private const int MAX_HIT = 10;

        protected Character character;
        private RaycastHit2D[] raycastHit2DArray = new RaycastHit2D[MAX_HIT];
        private int layerMask;

        public void Init(Character character)
        {
            this.character = character;
            layerMask = 1 << LayerMask.NameToLayer("Opponent");
        }

        void Update()
        {
            if (character == null || character.Blood <= 0 || TimeManager.Instance.IsPaused)
            {
                return;
            }

            // The collider's offset and size follow the object's world scale.
            Vector3 scale = transform.lossyScale;
            Collider2D hurtCollider = GetComponent<Collider2D>();
            Vector2 origin = new Vector2(transform.position.x, transform.position.y);
            int hitCount = 0;
            if (hurtCollider is BoxCollider2D)
            {
                BoxCollider2D box = (BoxCollider2D)hurtCollider;
                origin += new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
                Vector2 size = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y));
                hitCount = Physics2D.BoxCastNonAlloc(origin, size, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
            }
            else if (hurtCollider is CircleCollider2D)
            {
                CircleCollider2D circle = (CircleCollider2D)hurtCollider;
                origin += new Vector2(circle.offset.x * scale.x, circle.offset.y * scale.y);
                float radius = circle.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                hitCount = Physics2D.CircleCastNonAlloc(origin, radius, Vector2.zero, raycastHit2DArray, 0, layerMask);
            }

            for (int i = 0; i < hitCount; i++)
            {
                Character opponent = raycastHit2DArray[i].collider.GetComponentInParent<Character>();
                if (opponent != null && opponent != character && opponent.Blood > 0 && opponent.State != CharacterState.Dead)
                {
                    character.Kill(null);
                    return;
                }
            }
        }
    }
}
