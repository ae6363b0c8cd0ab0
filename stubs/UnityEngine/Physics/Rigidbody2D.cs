// Stand-in for UnityEngine.Rigidbody2D (Unity engine): moved by Physics2D.Step, no collision response.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Mass here is set only through the serialized field, with no public property, unlike Unity's
    /// Rigidbody2D, whose mass can be read and set from code.
    /// </summary>
    public class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] float m_Mass = 1f;
        public float gravityScale = 1f;
        public float drag;

        Vector2 m_Velocity, force;
        float m_AngularVelocity, torque;

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    m_Velocity = Vector2.zero;
                    m_AngularVelocity = 0f;
                }
                force = Vector2.zero;
                torque = 0f;
            }
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set { if (m_BodyType != RigidbodyType2D.Static) m_Velocity = value; }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        // The z angle in degrees.
        public float rotation
        {
            get => transform.eulerAngles.z;
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.rotation = Quaternion.Euler(e.x, e.y, value);
            }
        }

        // Moment of inertia about the center, from a collider on this object (a unit box if none).
        public float inertia
        {
            get
            {
                // Only the first circle collider, or else the first box collider, counts here, and
                // its offset is ignored; Unity's 2D physics takes every collider attached to the
                // body into account.
                var circle = GetComponent<CircleCollider2D>();
                if (circle != null)
                    return m_Mass * circle.radius * circle.radius * 0.5f;
                var box = GetComponent<BoxCollider2D>();
                Vector2 s = box != null ? box.size : Vector2.one;
                return Math.Max(m_Mass * (s.x * s.x + s.y * s.y) / 12f, 0.0001f);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Impulse)
                m_Velocity += force / m_Mass;
            else
                this.force += force;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
                return;
            AddForce(force, mode);
            Vector2 r = position - this.position;
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        // Torque in N·m; turns into degrees per second.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Impulse)
                m_AngularVelocity += torque / inertia * Mathf.Rad2Deg;
            else
                this.torque += torque;
        }

        // Semi-implicit Euler with Box2D's damping, as one fixed step of Unity's 2D physics.
        internal void Integrate(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static)
                return;
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                m_Velocity += (Physics2D.gravity * gravityScale + force / m_Mass) * dt;
                m_Velocity *= 1f / (1f + dt * drag);
                if (torque != 0f)
                    m_AngularVelocity += torque / inertia * Mathf.Rad2Deg * dt;
                // Angular drag is fixed here, while Unity reads it from the body's own angular
                // drag property, which each body can set.
                m_AngularVelocity *= 1f / (1f + dt * 0.05f); // Unity's default angular drag
            }
            force = Vector2.zero;
            torque = 0f;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
                transform.position += (Vector3)(m_Velocity * dt);
            if (m_AngularVelocity != 0f)
                rotation += m_AngularVelocity * dt;
        }
    }
}
