/*
 * Draws a mist as one mesh of square puffs. Each puff sits at a random fraction of the way round a
 * rectangle's edge and is pulled towards the centre by its own depth times the shared spread.
 * Build must run first, because it adds the mesh and makes the puff list. After that, Place
 * rebuilds every vertex whenever the centre, size, spread or colour changes. ActionMoveTo sets the
 * new puff count when it starts, then calls Place each frame with values eased from the mist's
 * state at that start.
 */
using System.Collections.Generic;
using UnityEngine;
using Alpha;

/// <summary>
/// A mist of soft puffs lying along the edge of a rectangle, drawn as one mesh.
/// ActionMoveTo moves the mist to another rectangle.
/// </summary>
public class ShurikenMesh : KGUI
{
    #region Nested classes

    /// <summary>
    /// Moves the mist to the rectangle of that centre and size; count puffs (-1 keeps them),
    /// spread: how far towards the centre the puffs lie (0 on the edge, 1 up to the centre)
    /// </summary>
    public class ActionMoveTo : ActionInterval
    {
        private readonly Vector3 _center;
        private readonly Vector3 _size;
        private readonly int _count;
        private readonly float _spread;

        private Vector3 _startCenter;
        private Vector3 _startSize;
        private float _startSpread;

        public ActionMoveTo(Vector3 center, Vector3 size, float duration, int count, float spread)
            : base(duration)
        {
            _center = center;
            _size = size;
            _count = count;
            _spread = spread;
        }

        public override void StartWithTarget(IActionTarget target)
        {
            base.StartWithTarget(target);

            var mist = (ShurikenMesh)target;
            // The start state is read from the mist when the action begins, not when it is made,
            // so a later move continues from wherever the last one left off.
            _startCenter = mist._center;
            _startSize = mist._size;
            _startSpread = mist._spread;

            if (_count >= 0)
                mist.SetCount(_count);
        }

        public override void Update(float t)
        {
            var mist = (ShurikenMesh)Target;
            mist.Place(Vector3.Lerp(_startCenter, _center, t), Vector3.Lerp(_startSize, _size, t), Mathf.Lerp(_startSpread, _spread, t));
        }
    }

    private class Puff
    {
        public float Edge;  // place along the edge, 0..1
        public float Depth; // 0..1 of the spread
    }

    #endregion

    public float ScreenWidth;
    public float ScreenHeight;

    private Mesh _mesh;
    private List<Puff> _puffs;
    private Color _color;
    private Vector3 _center;
    private Vector3 _size;
    private float _spread;

    public override Color Color
    {
        get { return _color; }
        set
        {
            _color = value;
            Place(_center, _size, _spread);
        }
    }

    public void Build(Vector3 center, Vector3 size, Color color, int count)
    {
        _mesh = gameObject.AddComponent<MeshFilter>().mesh;
        gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));

        _puffs = new List<Puff>();
        _color = color;
        SetCount(count);
        Place(center, size, 0);
    }

    private void SetCount(int count)
    {
        // Kept puffs keep their places and new ones get a random edge and depth; a smaller count
        // drops the puffs at the end of the list.
        while (_puffs.Count < count)
            _puffs.Add(new Puff { Edge = Random.value, Depth = Random.value });

        if (_puffs.Count > count)
            _puffs.RemoveRange(count, _puffs.Count - count);
    }

    private void Place(Vector3 center, Vector3 size, float spread)
    {
        _center = center;
        _size = size;
        _spread = spread;

        transform.position = center;

        // a puff is a quad a quarter of the screen wide
        float half = Mathf.Max(ScreenWidth, ScreenHeight) * 0.125f;
        // Example: on a 1920 by 1080 screen, half is 240, giving quads 480 wide.
        var vertices = new Vector3[_puffs.Count * 4];
        var colors = new Color[_puffs.Count * 4];
        var uv = new Vector2[_puffs.Count * 4];
        var triangles = new int[_puffs.Count * 6];

        for (int i = 0; i < _puffs.Count; ++i)
        {
            // Scaling by 1 - depth * spread moves the puff towards the centre: spread 0 leaves
            // every puff on the edge, and with spread 1 a puff of depth 1 sits at the centre.
            Vector3 p = EdgePoint(_puffs[i].Edge, size) * (1f - _puffs[i].Depth * spread);

            vertices[i * 4] = p + new Vector3(-half, -half, 0);
            vertices[i * 4 + 1] = p + new Vector3(-half, half, 0);
            vertices[i * 4 + 2] = p + new Vector3(half, half, 0);
            vertices[i * 4 + 3] = p + new Vector3(half, -half, 0);

            uv[i * 4] = new Vector2(0, 0);
            uv[i * 4 + 1] = new Vector2(0, 1);
            uv[i * 4 + 2] = new Vector2(1, 1);
            uv[i * 4 + 3] = new Vector2(1, 0);

            for (int j = 0; j < 4; ++j)
                colors[i * 4 + j] = _color;

            // Each quad is two triangles, corners 0-1-2 and 0-2-3, both clockwise because the
            // corners run bottom-left, top-left, top-right, bottom-right.
            triangles[i * 6] = i * 4;
            triangles[i * 6 + 1] = i * 4 + 1;
            triangles[i * 6 + 2] = i * 4 + 2;
            triangles[i * 6 + 3] = i * 4;
            triangles[i * 6 + 4] = i * 4 + 2;
            triangles[i * 6 + 5] = i * 4 + 3;
        }

        // Clearing the triangles first keeps them from indexing past the new vertex array when the
        // puff count has shrunk, which Unity rejects.
        _mesh.triangles = new int[0];
        _mesh.vertices = vertices;
        _mesh.colors = colors;
        _mesh.uv = uv;
        _mesh.triangles = triangles;
        _mesh.RecalculateBounds();
    }

    // the point at that part (0..1) of the way round the rectangle's edge, from its centre
    private static Vector3 EdgePoint(float edge, Vector3 size)
    {
        // way is the distance round the perimeter, clockwise from the top-left corner. Example for
        // size 4 by 2 (perimeter 12): edge 0.25 gives way 3, on the top side at (1, 1); edge 0.5
        // gives way 6, which passes the top and right sides and lands on the bottom-right corner
        // (2, -1).
        float way = edge * (size.x + size.y) * 2;

        if (way < size.x)
            return new Vector3(way - size.x * 0.5f, size.y * 0.5f, 0);
        way -= size.x;

        if (way < size.y)
            return new Vector3(size.x * 0.5f, size.y * 0.5f - way, 0);
        way -= size.y;

        if (way < size.x)
            return new Vector3(size.x * 0.5f - way, size.y * -0.5f, 0);
        way -= size.x;

        return new Vector3(size.x * -0.5f, way - size.y * 0.5f, 0);
    }
}
