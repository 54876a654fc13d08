// Stands in for Unity's GL (the renderer) and Gizmos (the editor's scene view). Nothing is
// rendered: each keeps what it was given to draw, in world space, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GL
	{
		public const int TRIANGLES = 4;
		public const int QUADS = 7;

		/// <summary>Vertices drawn in the last frame, after the modelview matrix, with their colours.</summary>
		public static readonly List<(Vector3 position, UnityEngine.Color color)> vertices = new List<(Vector3, UnityEngine.Color)>();

		static readonly Stack<Matrix4x4> stack = new Stack<Matrix4x4>();
		static UnityEngine.Color current = UnityEngine.Color.white;

		public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

		public static void PushMatrix() => stack.Push(modelview);
		public static void PopMatrix() => modelview = stack.Pop();

		/// <summary>Sets the model matrix; the stand-in's view matrix is the identity.</summary>
		public static void MultMatrix(Matrix4x4 m) => modelview = m;

		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Color(UnityEngine.Color c) => current = c;

		public static void Vertex3(float x, float y, float z) => vertices.Add((modelview.MultiplyPoint(new Vector3(x, y, z)), current));

		internal static void BeginFrame()
		{
			vertices.Clear();
			stack.Clear();
			modelview = Matrix4x4.identity;
		}
	}

	public static class Gizmos
	{
		/// <summary>Lines drawn in the last editor pass, after Gizmos.matrix, with their colours.</summary>
		public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((matrix.MultiplyPoint(from), matrix.MultiplyPoint(to), color));

		internal static void BeginPass()
		{
			lines.Clear();
			color = Color.white;
			matrix = Matrix4x4.identity;
		}
	}
}
