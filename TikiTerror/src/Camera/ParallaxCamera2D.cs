/*
 * Camera2D subclass that shifts registered parallax nodes by part of each camera move and keeps
 * child nodes on the view centre at screen scale. Each UpdateParallaxedNodes applies the change in
 * the view's bottom-left corner since the last update or clear.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using TikiTerror.Core;

namespace TikiTerror.Camera
{
    public class ParallaxCamera2D : Camera2D
    {
        public List<Node> ParallaxedNodes { get; private set; }
        public List<Node> Children { get; private set; }

        Vector2 lastParallaxUpdateCameraPos;

        public ParallaxCamera2D(GraphicsContextAlpha gl, DrawHelpers draw_helpers) : base(gl, draw_helpers) 
        { 
            ParallaxedNodes = new List<Node>();
            Children = new List<Node>();
        }

        public void InitParallaxParams()
        {
            ClearParallaxDelta();
        }

        public void ClearParallaxDelta()
        {
            lastParallaxUpdateCameraPos = this.CalcBounds().Min;
        }


        public void UpdateParallaxedNodes()
        {
            Vector2 delta = this.CalcBounds().Min - lastParallaxUpdateCameraPos;

            applyDeltaPosToParallaxedNodes(ParallaxedNodes, delta);

            lastParallaxUpdateCameraPos = this.CalcBounds().Min;
        }

        void applyDeltaPosToParallaxedNodes(List<Node> nodes, Vector2 deltaPos)
        {
            foreach (Node n in nodes)
            {
                // Only X moves, by VertexZ times the camera shift: a move of (10,4) with VertexZ
                // 0.5 shifts the node by 5 in X.
                n.Position += deltaPos * new Vector2(n.VertexZ, 0);
            }
        }

        public void UpdateChildren()
        {
            // World units per pixel, so children keep the same on-screen size at any zoom.
            Vector2 scale = Vector2.One * GetPixelSize();

            foreach (Node child in Children)
            {
                child.Scale = scale;
                child.Position = Center;
            }
        }

        public Bounds2 GetWorldRenderBounds()
        {
            Bounds2 b = this.CalcBounds();
            // Enlarges the view about its centre by 1 + RENDER_BUFFER_FACTOR.
            return b.Scale(GameConstants.RENDER_BUFFER_FACTOR + 1, b.Center);
        }


    }
}
