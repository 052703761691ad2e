/*
 * Orbits this element on a circle of radius around a point 30 units below canvasRect's position.
 * Siblings are offset by 2π/5 radians per sibling index, so five of them spread evenly round the
 * circle.
 */
using UnityEngine;

public class RoadScene : MonoBehaviour
{
    public RectTransform canvasRect;
    public float radius = 100f;
    public float speed = 1f;
    public float startAngleOffset;

    void Start()
    {
        startAngleOffset = (2 * Mathf.PI / 5) * transform.GetSiblingIndex();
    }

    void Update()
    {
        if (canvasRect == null) return;

        Vector3 center = canvasRect.position + new Vector3(0, -30, 0); // 中心座標
        float angle = Time.time * speed + startAngleOffset;
        float x = Mathf.Cos(angle) * radius;
        float y = Mathf.Sin(angle) * radius;
        transform.position = center + new Vector3(x, y, 0);
    }
}
