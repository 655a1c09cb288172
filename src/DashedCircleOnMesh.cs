/*
 * Draws a glowing dashed ring of the given radius around the object, with each dash end placed on
 * terrain found by a downward raycast. The points are computed once in Start, so later movement of
 * the object or terrain leaves the ring where it was. Update only pulses the material colour.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class DashedCircleOnMesh : MonoBehaviour
{
    [Header("Circle Settings")]
    public int segments = 100;
    public float radius = 5f;
    public float dashLength = 0.1f;
    public float gapLength = 0.05f;
    public float lineWidth = 0.1f;

    [Header("Terrain Settings")]
    public LayerMask terrainLayer;

    [Header("Glow Settings")]
    public Color glowColor = Color.yellow;
    public float glowSpeed = 2.0f;

    private LineRenderer lineRenderer;
    private Material glowMaterial;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();

        lineRenderer.startWidth = lineWidth;
        lineRenderer.endWidth = lineWidth;
        lineRenderer.loop = false;
        lineRenderer.useWorldSpace = true;

        glowMaterial = new Material(Shader.Find("Unlit/Color"));
        glowMaterial.color = glowColor;
        lineRenderer.material = glowMaterial;

        CreateDashedCircleOnMesh();
    }

    void Update()
    {
        float glow = Mathf.PingPong(Time.time * glowSpeed, 1f);
        // LinearToGammaSpace raises low glow values, so the ring spends less time near black.
        glowMaterial.color = glowColor * Mathf.LinearToGammaSpace(glow);
    }

    void CreateDashedCircleOnMesh()
    {
        float segmentAngle = 360f / segments;
        float currentAngle = 0f;
        // Holds two positions per dash, its start and its end.
        Vector3[] points = new Vector3[segments * 2];

        int pointIndex = 0;
        for (int i = 0; i < segments; i++)
        {
            float x = Mathf.Cos(Mathf.Deg2Rad * currentAngle) * radius;
            float z = Mathf.Sin(Mathf.Deg2Rad * currentAngle) * radius;

            // Each step's arc is split by the dash-to-gap ratio; with 100 segments, dash 0.1 and
            // gap 0.05, a dash spans 2.4° and a gap 1.2° of each 3.6° step.
            currentAngle += segmentAngle * (dashLength / (dashLength + gapLength));

            float xEnd = Mathf.Cos(Mathf.Deg2Rad * currentAngle) * radius;
            float zEnd = Mathf.Sin(Mathf.Deg2Rad * currentAngle) * radius;

            Vector3 start = transform.position + new Vector3(x, 0, z);
            Vector3 end = transform.position + new Vector3(xEnd, 0, zEnd);

            start.y = GetMeshHeight(start);
            end.y = GetMeshHeight(end);

            points[pointIndex++] = start;
            points[pointIndex++] = end;

            currentAngle += segmentAngle * (gapLength / (dashLength + gapLength));
        }

        lineRenderer.positionCount = pointIndex;
        lineRenderer.SetPositions(points);
    }

    float GetMeshHeight(Vector3 worldPosition)
    {
        // Starts 10 units above the point and searches 20 units down, so terrain within 10 units
        // above or below is found; otherwise the flat height is kept.
        Ray ray = new Ray(worldPosition + Vector3.up * 10f, Vector3.down);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 20f, terrainLayer))
        {
            return hit.point.y;
        }

        return worldPosition.y;
    }
}
