/*
 * Draws a 2D collider's outline in the scene view, in a colour set in the Inspector. OnEnable
 * picks the collider, preferring a BoxCollider2D over a CircleCollider2D when both are present.
 * OnDrawGizmos then draws in the object's local space: four lines for a box, or a solid sphere for
 * a circle. It puts the previous Gizmos matrix and colour back afterwards.
 */
using UnityEngine;
using ZendaRa;

public class DamageBoxGizmo : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;
    private CircleCollider2D circleCollider2D;
    /// <summary>
    /// Set only in OnEnable. When it is false and no circle collider was found either, OnDrawGizmos
    /// draws nothing.
    /// </summary>
    bool isBoxCollider;

    public Color m_Color = Color.red;

    Vector2 size;
    Vector2 offset;
    Vector3 beginPoint;
    Vector3 endPoint;

    private void OnEnable()
    {
        if (transform.HasComponent<BoxCollider2D>())
        {
            boxCollider2D = this.GetComponent<BoxCollider2D>();
            isBoxCollider = true;
        }
        else if (transform.HasComponent<CircleCollider2D>())
        {
            circleCollider2D = this.GetComponent<CircleCollider2D>();
            isBoxCollider = false;
        }
    }

    void OnDrawGizmos()
    {
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Matrix4x4 rotationMatrix = transform.localToWorldMatrix;

        // Collider size and offset are local values, so drawing through localToWorldMatrix applies
        // the object's position, rotation and scale to them.
        Gizmos.matrix = rotationMatrix;

        Color oldColor = Gizmos.color;
        Gizmos.color = m_Color;

        if (isBoxCollider)
        {
            // Example: size (2,1) and offset (0,0) give corners (-1,-0.5), (1,-0.5), (1,0.5) and
            // (-1,0.5). The four lines below join them as bottom, right, top, then left.
            size = boxCollider2D.size;
            offset = boxCollider2D.offset;

            #region 绘制连接线段方式

            // 绘制矩形
            beginPoint = new Vector3(offset.x - size.x / 2, offset.y - size.y / 2);
            endPoint = new Vector3(offset.x + size.x / 2, offset.y - size.y / 2);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2, offset.y - size.y / 2);
            endPoint = new Vector3(offset.x + size.x / 2, offset.y + size.y / 2);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2, offset.y + size.y / 2);
            endPoint = new Vector3(offset.x - size.x / 2, offset.y + size.y / 2);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x - size.x / 2, offset.y + size.y / 2);
            endPoint = new Vector3(offset.x - size.x / 2, offset.y - size.y / 2);
            Gizmos.DrawLine(beginPoint, endPoint);

            #endregion
        }

        else if (circleCollider2D != null)
        {
            offset = circleCollider2D.offset;
            // The radius is passed unscaled; the gizmo matrix applies the transform's scale to it.
            Gizmos.DrawSphere(offset, circleCollider2D.radius);
        }

        Gizmos.color = oldColor;
        Gizmos.matrix = oldMatrix;
    }
}
