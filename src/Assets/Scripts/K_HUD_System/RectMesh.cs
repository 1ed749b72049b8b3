/*
 * Draws a quad centred on its object. Build makes the mesh and material; Size and Color then
 * rewrite that mesh, so both need Build to have run first.
 */
using UnityEngine;
using Alpha;

/// <summary>
/// A rectangle centred on its object: coloured (vertex colour) or drawn with a material's texture
/// </summary>
public class RectMesh : MonoBehaviour
{
    private Mesh _mesh;
    private MeshFilter _filter;
    private MeshRenderer _renderer;
    private Vector3 _size;

    /// <summary>
    /// The filter and renderer are added here, so Build and SortingOrder can use them immediately.
    /// </summary>
    private void Awake()
    {
        _filter = gameObject.AddComponent<MeshFilter>();
        _renderer = gameObject.AddComponent<MeshRenderer>();
    }

    public virtual int SortingOrder
    {
        get { return _renderer.sortingOrder; }
        set { _renderer.sortingOrder = value; }
    }

    public Vector3 Size
    {
        get { return _size; }
        set
        {
            _size = value;
            RuntimeTools.UpdateQuadMesh(_mesh, _size, new Vector2(0.5f, 0.5f));
        }
    }

    public Color Color
    {
        get { return _mesh.colors[0]; }
        set { RuntimeTools.UpdateQuadMesh(_mesh, value); }
    }

    public void Build(Vector3 size, Color color)
    {
        Build(new Material(Shader.Find("Sprites/Default")), size);
        Color = color;
    }

    public void Build(Material material, Vector3 size)
    {
        _size = size;
        // Placing the corner at minus half the size centres the quad: a size of 200×100 spans
        // −100..100 by −50..50.
        _mesh = RuntimeTools.CreateQuadMesh(size.x * -0.5f, size.y * -0.5f, size.x, size.y, Color.white);
        _filter.mesh = _mesh;
        _renderer.material = material;
    }
}
