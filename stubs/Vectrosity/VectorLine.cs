// Stand-in for the Vectrosity line-drawing package (not the package): a renderer, so nothing is
// drawn. It keeps the points of each line that is not destroyed (a ray goes after its time), so that
// a host can print them.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        static readonly List<VectorLine> lines = new List<VectorLine>();

        /// <summary>Stand-in only: the lines made and not destroyed, oldest first.</summary>
        public static IReadOnlyList<VectorLine> Lines => lines;

        public string name { get; }
        public List<Vector3> points3 { get; }
        public Texture texture { get; }
        public float lineWidth { get; }
        public Material material { get; set; }
        public Color32 color { get; set; }
        int lastFrame = int.MaxValue;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width)
        {
            this.name = name;
            points3 = new List<Vector3>(points);
            this.texture = texture;
            lineWidth = width;
            color = Color.white;
            lines.RemoveAll(l => l.lastFrame < Time.frameCount);
            lines.Add(this);
        }

        /// <summary>A line of two points, from origin along direction, that is gone once time seconds
        /// have passed.</summary>
        public static VectorLine SetRay(Color color, float time, Vector3 origin, Vector3 direction)
        {
            VectorLine ray = new VectorLine("Ray", new List<Vector3> { origin, origin + direction }, null, 1f);
            ray.color = color;
            ray.lastFrame = Time.frameCount + (int)System.Math.Ceiling(time / Time.FrameTime);
            return ray;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null) lines.Remove(line);
            line = null;
        }

        public void Draw() { }
    }
}
