/*
 * Draws the outline of the object's 2D collider in the Scene view in a configurable colour.
 * OnEnable decides which collider to draw and records the choice in isBoxCollider. OnDrawGizmos
 * then reads that collider's current size, offset or radius on every redraw, so edits to the
 * collider show immediately. Drawing is done in the object's local space, and the previous Gizmos
 * matrix and colour are put back afterwards so other gizmos are drawn as before.
 */
using UnityEngine;
using ZendaRa;

/// <summary>
/// 子弹盒子显示辅助类
/// </summary>
public class ProjectileGizmo : MonoBehaviour
{
    /// <summary>
    /// 颜色
    /// </summary>
    public Color m_Color = Color.green;

    /// <summary>
    /// 盒子碰撞盒
    /// </summary>
    private BoxCollider2D boxCollider2D;

    /// <summary>
    /// 圆形碰撞盒
    /// </summary>
    private CircleCollider2D circleCollider2D;

    /// <summary>
    /// 是否是盒子碰撞盒
    /// </summary>
    private bool isBoxCollider;

    /// <summary>
    /// 大小
    /// </summary>
    private Vector2 size;

    /// <summary>
    /// 中心
    /// </summary>
    private Vector2 offset;

    /// <summary>
    /// 线段起始点
    /// </summary>
    private Vector3 beginPoint;

    /// <summary>
    /// 线段终点
    /// </summary>
    private Vector3 endPoint;

    /// <summary>
    /// 游戏对象激活时初始化
    /// </summary>
    void OnEnable()
    {
        // A box collider wins when the object has both kinds. With neither, both references stay
        // null and nothing is drawn.
        if (transform.HasComponent<BoxCollider2D>())
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
            isBoxCollider = true;
        }
        else if (transform.HasComponent<CircleCollider2D>())
        {
            circleCollider2D = GetComponent<CircleCollider2D>();
            isBoxCollider = false;
        }
    }

    /// <summary>
    /// 绘制碰撞盒
    /// </summary>
    //通过Gizmo来实现  
    void OnDrawGizmos()
    {
        // The points below are in collider-local units. Setting the matrix to localToWorldMatrix
        // applies the object's position, rotation and scale, so the outline follows the object.
        var oldMat = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;
        Color color = Gizmos.color;
        Gizmos.color = m_Color;
        if (isBoxCollider)
        {
            size = boxCollider2D.size;
            offset = boxCollider2D.offset;

            // The four edges go bottom, right, top, left around the rectangle centred at offset.
            // For size (2,1) and offset (0,0) the corners are (-1,-0.5), (1,-0.5), (1,0.5) and
            // (-1,0.5).
            beginPoint = new Vector3(offset.x - size.x / 2, offset.y - size.y / 2, 0);
            endPoint = new Vector3(offset.x + size.x / 2, offset.y - size.y / 2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2, offset.y - size.y / 2, 0);
            endPoint = new Vector3(offset.x + size.x / 2, offset.y + size.y / 2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2, offset.y + size.y / 2, 0);
            endPoint = new Vector3(offset.x - size.x / 2, offset.y + size.y / 2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x - size.x / 2, offset.y + size.y / 2, 0);
            endPoint = new Vector3(offset.x - size.x / 2, offset.y - size.y / 2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);
        }
        else if (circleCollider2D != null)
        {
            offset = circleCollider2D.offset;
            // The circle is drawn as a filled sphere at the offset, and the matrix scales its
            // radius as well.
            Gizmos.DrawSphere(offset, circleCollider2D.radius);
        }
        Gizmos.color = color;
        Gizmos.matrix = oldMat;
    }
}
