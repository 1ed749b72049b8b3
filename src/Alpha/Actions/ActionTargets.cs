/*
 * Adapters that let actions read and write a Unity component through IActionTarget.
 * ActionComponentTarget maps position, rotation and scale to the component's transform and
 * visibility to its GameObject's active flag, and passes RunAction and the stop calls on to the
 * current SceneController's ActionManager; subclasses decide only what Color means. The manager
 * matches entries by the target instance, so an action has to be stopped through the same target
 * object it was run on.
 */
using UnityEngine;

namespace Alpha
{
    /// <summary>
    /// An IActionTarget over a component: position, rotation and scale are its transform's (world, or local in local mode)
    /// </summary>
    public abstract class ActionComponentTarget : IActionTarget
    {
        private readonly Component _component;

        protected ActionComponentTarget(Component component, bool local)
        {
            _component = component;
            // Only Position and Rotation look at this flag, on each access.
            ActionsLocalMode = local;
        }

        public Component Component
        {
            get { return _component; }
        }

        public bool ActionsLocalMode { get; set; }

        public Vector3 Scale
        {
            // Scale is the local scale in both modes, as a transform's world scale cannot be set.
            get { return _component.transform.localScale; }
            set { _component.transform.localScale = value; }
        }

        public Vector3 Position
        {
            get { return ActionsLocalMode ? _component.transform.localPosition : _component.transform.position; }
            set
            {
                if (ActionsLocalMode)
                    _component.transform.localPosition = value;
                else
                    _component.transform.position = value;
            }
        }

        public Vector3 Rotation
        {
            // Euler angles read back lie in 0 to 360 (an angle set as -90 reads 270), which
            // ActionRotateTo allows for.
            get { return ActionsLocalMode ? _component.transform.localRotation.eulerAngles : _component.transform.rotation.eulerAngles; }
            set
            {
                if (ActionsLocalMode)
                    _component.transform.localRotation = Quaternion.Euler(value);
                else
                    _component.transform.rotation = Quaternion.Euler(value);
            }
        }

        public abstract Color Color { get; set; }

        public bool Visible
        {
            // activeSelf is the object's own flag; the object can still be hidden by an inactive
            // parent while this reads true.
            get { return _component.gameObject.activeSelf; }
            set { _component.gameObject.SetActive(value); }
        }

        public void RunAction(Action action)
        {
            // While the scene controller is shutting down the call is dropped, and the action
            // neither runs nor is added.
            if (!SceneController.IsShuttingDown)
                SceneController.Instance.ActionManager.AddAction(this, action);
        }

        public void StopAction(Action action)
        {
            if (!SceneController.IsShuttingDown)
                SceneController.Instance.ActionManager.RemoveAction(this, action);
        }

        public void StopAction(int tag)
        {
            if (!SceneController.IsShuttingDown)
                SceneController.Instance.ActionManager.RemoveAction(this, tag);
        }

        public void StopAllActions()
        {
            if (!SceneController.IsShuttingDown)
                SceneController.Instance.ActionManager.RemoveTarget(this);
        }
    }

    /// <summary>
    /// Runs actions on a bare transform; a transform has no colour of its own, so Color is only kept
    /// </summary>
    public class ActionTransformTarget : ActionComponentTarget
    {
        /// <summary>
        /// Starts white and is only stored, so a colour action on a bare transform changes nothing
        /// on screen.
        /// </summary>
        private Color _color = Color.white;

        public ActionTransformTarget(Transform transform, bool local = false)
            : base(transform, local)
        {
        }

        public override Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    /// <summary>
    /// Runs actions on a tk2d sprite; Color is the sprite's colour
    /// </summary>
    public class ActionTk2dBaseSpriteTarget : ActionComponentTarget
    {
        private readonly tk2dBaseSprite _sprite;

        public ActionTk2dBaseSpriteTarget(tk2dBaseSprite sprite, bool local = false)
            : base(sprite, local)
        {
            _sprite = sprite;
        }

        public override Color Color
        {
            get { return _sprite.color; }
            set { _sprite.color = value; }
        }
    }

    /// <summary>
    /// Runs actions on a mesh; Color is the colour of the mesh's vertices
    /// </summary>
    public class ActionMeshRendererTarget : ActionComponentTarget
    {
        private readonly MeshFilter _filter;

        public ActionMeshRendererTarget(MeshRenderer renderer)
            : base(renderer, false)
        {
            _filter = renderer.GetComponent<MeshFilter>();
        }

        public override Color Color
        {
            get
            {
                // The first vertex's colour stands for the whole mesh; a mesh without vertex
                // colours reads as white.
                Color[] colors = _filter.mesh.colors;
                return colors.Length > 0 ? colors[0] : Color.white;
            }
            set
            {
                Mesh mesh = _filter.mesh;
                // One colour for each vertex, as the colours array must match the vertex count.
                Color[] colors = new Color[mesh.vertices.Length];
                for (int i = 0; i < colors.Length; i++)
                    colors[i] = value;
                mesh.colors = colors;
            }
        }
    }
}
