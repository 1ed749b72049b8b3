/*
 * Shared rendering helpers: lazily created flat-colour textures and a shade material, builders for
 * four-vertex quad meshes and their later updates, checked loaders for tk2d atlases and fonts,
 * attach-point depth setup for tk2d sprites, a meters-to-points conversion based on screen DPI,
 * and a repeating pulse scale action. The cached texture and material fields are static, so every
 * caller shares the same objects and a change made by one is seen by all. The quad helpers all use
 * the same vertex order, and the update overloads assume a mesh built by CreateFullScreenMesh or
 * CreateQuadMesh.
 */
using UnityEngine;

/// <summary>
/// Runtime utilites
/// </summary>
namespace Alpha
{
    public static class RuntimeTools
    {
        /// <summary>
        /// Static caches filled on first access; Unity's bool conversion treats a destroyed object
        /// as false, so a destroyed texture or material is rebuilt on the next read.
        /// </summary>
        private static Texture2D _shadeTexture2D;
        private static Texture2D _whiteTexture2D;
        private static Material _shadeMaterial;

        /// <summary>
        /// Gets the 2x2px Texture2D with default appareance for shading
        /// </summary>
        public static Texture2D ShadeTexture2D
        {
            get
            {
                if (!_shadeTexture2D)
                {
                    // Alpha8 keeps only the alpha channel, so this texture carries the 0.6 opacity
                    // and drops the colour's RGB.
                    _shadeTexture2D = ColorPlaneTexture2D(new Color(0, 0, 0, 0.6f), TextureFormat.Alpha8);
                }

                return _shadeTexture2D;
            }
        }

        /// <summary>
        /// Gets a material ready to use to draw shade rect
        /// </summary>
        public static Material ShadeMaterial
        {
            get
            {
                if (!_shadeMaterial)
                {
                    // Uses the built-in Sprites/Default shader with the cached shade texture as
                    // its main texture, so the material and ShadeTexture2D share one texture.
                    _shadeMaterial = new Material(Shader.Find("Sprites/Default"));
                    _shadeMaterial.mainTexture = ShadeTexture2D;
                }

                return _shadeMaterial;
            }
        }

        /// <summary>
        /// Gets the 2x2px white Texture2D
        /// </summary>
        public static Texture2D WhiteTexture2D
        {
            get
            {
                if (!_whiteTexture2D)
                {
                    _whiteTexture2D = ColorPlaneTexture2D(new Color(1f, 1f, 1f, 1f), TextureFormat.ARGB32);
                }

                return _whiteTexture2D;
            }
        }

        public static Texture2D ColorPlaneTexture2D(Color c, TextureFormat tf)
        {
            // Two by two pixels with no mipmaps; all four pixels get the same colour, and
            // Apply(false) uploads them without generating mip levels.
            var tex = new Texture2D(2, 2, tf, false);
            tex.SetPixel(0, 0, c);
            tex.SetPixel(0, 1, c);
            tex.SetPixel(1, 0, c);
            tex.SetPixel(1, 1, c);
            tex.Apply(false);

            return tex;
        }

        /// <summary>
        /// Creates a Mesh the size of the whole screen
        /// </summary>
        public static Mesh CreateFullScreenMesh()
        {
            // Corners come from the tk2d camera's screen extents at the time of the call, so the
            // mesh covers the visible area in that camera's units and does not follow later screen
            // changes.
            var extent = SceneController.Instance.tk2dCamera.ScreenExtents;
            // Vertices run bottom-left, top-left, top-right, bottom-right, matching the uv
            // corners; triangles 0,1,2 and 0,2,3 split the quad along that diagonal.
            return new Mesh()
            {
                vertices = new Vector3[]
                {
                    new Vector3(extent.x, extent.y),
                    new Vector3(extent.x, extent.y + extent.height),
                    new Vector3(extent.x + extent.width, extent.y + extent.height),
                    new Vector3(extent.x + extent.width, extent.y),
                },

                colors = new Color[]{
                    new Color(1f, 1f, 1f, 1f),
                    new Color(1f, 1f, 1f, 1f),
                    new Color(1f, 1f, 1f, 1f),
                    new Color(1f, 1f, 1f, 1f)
                },

                uv = new Vector2[]{
                    new Vector2(0f, 0f),
                    new Vector2(0f, 1f),
                    new Vector2(1f, 1f),
                    new Vector2(1f, 0f)
                },

                triangles = new int[]
                {
                    0, 1, 2,
                    0, 2, 3
                }
            };
        }

        /// <summary>
        /// Creates a quad mesh at specified position with the specified size and fills with the specified color
        /// </summary>
        public static Mesh CreateQuadMesh(float x, float y, float w, float h, Color c)
        {
            var mesh = new Mesh();
            // Marked dynamic because the UpdateQuadMesh overloads rewrite its vertices and colours
            // after creation.
            mesh.MarkDynamic();

            mesh.vertices = new Vector3[]
            {
                new Vector3(x, y),
                new Vector3(x, y + h),
                new Vector3(x + w, y + h),
                new Vector3(x + w, y),
            };

            mesh.colors = new Color[] { c, c, c, c };

            mesh.uv = new Vector2[]
            {
                new Vector2(0f, 0f),
                new Vector2(0f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 0f)
            };

            mesh.triangles = new int[]
            {
                0, 1, 2,
                0, 2, 3
            };

            // Tangents and normals are the same for all four vertices, with normals pointing
            // toward negative z.
            mesh.tangents = new Vector4[]
            {
                new Vector4(1f, 0f, 0f, -1f),
                new Vector4(1f, 0f, 0f, -1f),
                new Vector4(1f, 0f, 0f, -1f),
                new Vector4(1f, 0f, 0f, -1f),
            };

            mesh.normals = new Vector3[]
            {
                new Vector3(0f, 0f, -1f),
                new Vector3(0f, 0f, -1f),
                new Vector3(0f, 0f, -1f),
                new Vector3(0f, 0f, -1f),
            };

            // Bounds are recalculated after the vertices are set so culling uses the quad's actual
            // extent; the overloads that move vertices do the same.
            mesh.RecalculateBounds();
            return mesh;
        }

        public static void UpdateQuadMesh(Mesh mesh, float x, float y, float w, float h)
        {
            mesh.vertices = new Vector3[]
            {
                new Vector3(x, y),
                new Vector3(x, y + h),
                new Vector3(x + w, y + h),
                new Vector3(x + w, y),
            };

            mesh.RecalculateBounds();
        }

        /// <summary>
        /// Update the quad mesh for the specified contentSize and anchorPoint;
        /// </summary>
        public static void UpdateQuadMesh(Mesh mesh, Vector2 contentSize, Vector2 anchorPoint)
        {
            // The anchor is the pivot as a fraction of the size: size (100, 50) with anchor (0.5,
            // 0.5) gives x = -50 and y = -25, a quad from -50 to 50 and -25 to 25; anchor (0, 0)
            // puts the origin at the bottom-left corner.
            float x = -contentSize.x * anchorPoint.x;
            float y = -contentSize.y * anchorPoint.y;
            mesh.vertices = new Vector3[]
            {
                new Vector3(x, y),
                new Vector3(x, y + contentSize.y),
                new Vector3(x + contentSize.x, y + contentSize.y),
                new Vector3(x + contentSize.x, y)
            };

            mesh.RecalculateBounds();
        }

        public static void UpdateQuadMesh(Mesh mesh, Color color)
        {
            // Only colours change, so bounds are left as they are; the array keeps four entries to
            // match the four vertices.
            mesh.colors = new Color[]
            { 
                color,
                color,
                color,
                color
            };
        }

        /// <summary>
        /// Loads the sprite collection data.
        /// </summary>
        public static tk2dSpriteCollectionData LoadSpriteCollectionData(string path, bool throwException = true)
        {
            // A missing resource is always logged; with throwException false the method returns
            // null and the caller must check for it.
            var atlas = Resources.Load<tk2dSpriteCollectionData>(path);

            if (atlas == null)
            {
                Debug.LogError(string.Format("Atlas '{0}' is not found", path));

                if (throwException)
                {
                    throw new System.IO.FileNotFoundException(string.Format("Atlas '{0}' is not found", path));
                }
            }

            return atlas;
        }

        /// <summary>
        /// Loads the font data.
        /// </summary>
        public static tk2dFontData LoadFontData(string path, bool throwException = true)
        {
            var font = Resources.Load<tk2dFontData>(path);

            if (font == null)
            {
                Debug.LogError(string.Format("Font '{0}' is not found", path));

                if (throwException)
                {
                    throw new System.IO.FileNotFoundException(string.Format("Font '{0}' is not found", path));
                }
            }

            return font;
        }

        public static tk2dSpriteAttachPoint CreateSpriteAttachPoints(tk2dSprite sprite, float z, float dz = 0)
        {
            // With z equal to 0 the points keep their depths and dz is ignored; otherwise point i
            // gets z + i*dz, so z = -1 and dz = -0.1 give -1, -1.1 and -1.2.
            if (z != 0)
            {
                tk2dSpriteDefinition.AttachPoint[] points = sprite.GetCurrentSpriteDef().attachPoints;
                for (int i = 0; i < points.Length; ++i)
                {
                    points[i].position.z = z;
                    z += dz;
                }
            }

            // The component is added only after the depths have been written to the current sprite
            // definition.
            tk2dSpriteAttachPoint result = sprite.gameObject.AddComponent<tk2dSpriteAttachPoint>();
            return result;
        }

        public static void UpdateSpriteAttachPoints(tk2dSprite sprite, float z, float dz = 0)
        {
            if (z != 0)
            {
                tk2dSpriteDefinition.AttachPoint[] points = sprite.GetCurrentSpriteDef().attachPoints;
                for (int i = 0; i < points.Length; ++i)
                {
                    points[i].position.z = z;
                    z += dz;
                }
            }

            // Rebuilds the sprite after the attach point depths have been changed.
            sprite.ForceBuild();
        }

        public static float GetDPI()
        {
            // Screen.dpi is 0 when the device reports no value, and 160 is used in that case.
            return Screen.dpi > 0 ? Screen.dpi : 160;
        }

        public static float MetersToPoints(float m)
        {
            // Meters to inches (divide by 0.0254), times DPI gives pixels, then divided by
            // PixelsPerMeter: 0.0254 m at 160 dpi is 160 pixels, which gives 1.6 with 100 pixels
            // per meter.
            return m / 0.0254f * GetDPI() / SceneController.Instance.PixelsPerMeter;
        }

        public static Action CreatePulseAction(int tag = 0, float scaleBy = 0, float period = 0)
        {
            // Zero selects the defaults, so a zero scale or period cannot be requested; with
            // defaults the node grows by 0.05 over 0.8 and shrinks back over 0.8.
            if (scaleBy == 0)
            {
                scaleBy = 0.05f;
            }

            if (period == 0)
            {
                period = 0.8f;
            }

            // Scales up and then down by the same amount, each half eased, so every cycle ends at
            // the starting scale before it repeats; the cast gives ActionRepeatForever the
            // interval type it takes.
            Action action = new ActionSequence(new ActionEaseSinInOut(new ActionScaleBy(scaleBy, period)),
                                               new ActionEaseSinInOut(new ActionScaleBy(-scaleBy, period)));
            action = new ActionRepeatForever((ActionInterval)action);
            // The tag is set on the outer repeating action, not on the inner sequence.
            action.Tag = tag;

            return action;
        }
    }
}
