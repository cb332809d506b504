/*
 * Draws a ribbon behind a moving object by rebuilding a mesh every LateUpdate, also in edit mode.
 * Sampled world positions are kept newest first and expire after time seconds. A new sample is
 * added only after the object moves more than minDistance. Each sample becomes a vertex pair
 * spanning height along its up direction, converted to local space, with startColor at the bottom
 * and endColor at the top.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshTrail : MonoBehaviour
{
    public bool alwaysUp;
    public float height = 2;
    public float time = 2;
    public float minDistance = 0.1f;
    public Color startColor = Color.white;
    public Color endColor = new Color(1, 1, 1, 0);
    private Vector3 lastPosition;
    private Vector3 myDirection;
    private Mesh mesh;
    private bool isInit;
    List<MeshTrailSection> sections = new List<MeshTrailSection>();

    void Start()
    {
        Init();
    }

    [ContextMenu("Init")]
    bool Init()
    {
        // Guarded by isInit, so the per-frame call from LateUpdate creates the mesh only once; it
        // always returns true.
        if (isInit) return true;
        isInit = true;
        mesh = new Mesh();
        mesh.name = "TrailMesh";
        GetComponent<MeshFilter>().mesh = mesh;
        return isInit;
    }

    void LateUpdate()
    {
        if (!Init())
            return;
        Vector3 point = transform.position;
        point.y -= height / 2;
        float curTime = Time.time;
        // Sections are ordered newest at index 0, so expired ones are popped from the tail: with
        // time 2, a section stamped at 10 s goes once Time.time passes 12 s.
        while (sections.Count > 0 && curTime > sections[sections.Count - 1].time + time)
        {
            sections.RemoveAt(sections.Count - 1);
        }

        // Squared distances avoid a square root: minDistance 0.1 is compared against 0.01.
        if (sections.Count == 0 || (sections[0].point - point).sqrMagnitude > minDistance * minDistance)
        {
            MeshTrailSection section = new MeshTrailSection();
            section.point = point;
            if (alwaysUp)
            {
                section.upDir = Vector3.up;
            }
            else
            {
                section.upDir = transform.TransformDirection(Vector3.up);
            }
            section.time = curTime;
            sections.Insert(0, section);
        }
        mesh.Clear();
        // A strip needs two sections; with fewer the mesh stays empty after Clear.
        if (sections.Count < 2) return;
        Vector3[] vertices = new Vector3[sections.Count * 2];
        Color[] colors = new Color[sections.Count * 2];
        Vector2[] uvs = new Vector2[sections.Count * 2];
        MeshTrailSection top = sections[0];
        MeshTrailSection bottom = sections[0];
        // Points are stored in world space and converted each frame, so moving the object does not
        // drag old samples along.
        Matrix4x4 localMatrix = transform.worldToLocalMatrix;

        for (int i = 0; i < sections.Count; i++)
        {
            bottom = top;
            top = sections[i];
            // u runs from 0 at the newest section toward 1, so four sections give 0, 0.25, 0.5 and
            // 0.75.
            float time = i * 1f / sections.Count;
            Vector3 diff = top.upDir;
            vertices[i * 2] = localMatrix.MultiplyPoint(top.point);
            vertices[i * 2 + 1] = localMatrix.MultiplyPoint(top.point + diff * height);
            uvs[i * 2] = new Vector2(time, 0);
            uvs[i * 2 + 1] = new Vector2(time, 1);
            colors[i * 2] = startColor;
            colors[i * 2 + 1] = endColor;
        }
        int[] triangles = new int[(sections.Count - 1) * 2 * 3];
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            // Even indices are bottom vertices and odd ones are top, so segment i forms two
            // triangles from vertices 2i to 2i+3; three sections give two segments and 12 indices.
            triangles[i * 6 + 0] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;
            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }
}

class MeshTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;
}
