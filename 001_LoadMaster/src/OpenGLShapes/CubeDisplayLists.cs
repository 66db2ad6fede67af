/*
 * Records six OpenGL display lists under the fixed list names held in the static fields at the
 * end. Each list draws a cube filling the box from 0 to 1 on every axis. CreateAllLists builds
 * them in turn and needs a current OpenGL context; after that, glCallList can replay any of them.
 * Four lists move a GLUT cube into place, and two spell out textured quads by hand.
 */
using System.Runtime.CompilerServices;
using CsGL.OpenGL;

namespace OpenGLShapes
{
	internal class CubeDisplayLists
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CreateAllLists()
		{
			CubeDisplayLists.BuildSolidCubeList();
			CubeDisplayLists.BuildBlackCubeList();
			CubeDisplayLists.BuildWireCubeList();
			CubeDisplayLists.BuildPlainCubeList();
			CubeDisplayLists.BuildTexturedCubeList();
			CubeDisplayLists.BuildMirroredTexturedCubeList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildSolidCubeList()
		{
			// 4864 is GL_COMPILE, so these commands are recorded, not run. The list name comes
			// from the field, not from glGenLists.
			OpenGL.glNewList(CubeDisplayLists.SolidCubeList, 4864U);
			// glutSolidCube(1.0) is centred on the origin, so a shift of 0.5 moves its corners
			// from -0.5..0.5 to 0..1. The translation stays in the current matrix after the list
			// runs, so callers must push and pop around it.
			OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
			OpenGL.glColor3f(0.4f, 0.5f, 1f);
			// 2304 is GL_CW, so clockwise polygons count as front-facing while this cube draws.
			// 2305 (GL_CCW) then restores counterclockwise front faces for drawing after the list.
			OpenGL.glFrontFace(2304U);
			GLUT.glutSolidCube(1.0);
			OpenGL.glFrontFace(2305U);
			OpenGL.glEndList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildBlackCubeList()
		{
			OpenGL.glNewList(CubeDisplayLists.BlackCubeList, 4864U);
			OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
			// The colour is recorded in the list and stays current after it runs, so the next
			// uncoloured drawing is also black.
			OpenGL.glColor3f(0f, 0f, 0f);
			GLUT.glutSolidCube(1.0);
			OpenGL.glEndList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildWireCubeList()
		{
			OpenGL.glNewList(CubeDisplayLists.WireCubeList, 4864U);
			OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
			// The line width also persists after the list runs.
			OpenGL.glLineWidth(1.0f);
			GLUT.glutWireCube(1.0);
			OpenGL.glEndList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildPlainCubeList()
		{
			OpenGL.glNewList(CubeDisplayLists.PlainCubeList, 4864U);
			OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
			// No colour is set, so this cube takes whatever colour is current when the list is
			// called.
			GLUT.glutSolidCube(1.0);
			OpenGL.glEndList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildTexturedCubeList()
		{
			OpenGL.glNewList(CubeDisplayLists.TexturedCubeList, 4864U);
			// 7 is GL_QUADS. Each group of four vertices after a glNormal3f is one of six faces,
			// wound counterclockwise when seen from outside along its normal.
			OpenGL.glBegin(7U);
			OpenGL.glNormal3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 1f, 1f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 0f, 1f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 1f, 1f);
			OpenGL.glNormal3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(1f, 1f, 1f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(1f, 0f, 1f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 1f, 0f);
			OpenGL.glNormal3f(0f, 1f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 1f, 0f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 1f, 0f);
			OpenGL.glNormal3f(0f, -1f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 0f, 1f);
			OpenGL.glNormal3f(0f, 0f, -1f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(1f, 1f, 0f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(0f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(0f, 1f, 0f);
			OpenGL.glNormal3f(-1f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 1f, 0f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 0f, 0f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(0f, 1f, 1f);
			OpenGL.glEnd();
			OpenGL.glEndList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void BuildMirroredTexturedCubeList()
		{
			// Only the four side faces (+Z, +X, -Z, -X) are drawn, with no top or bottom. Each
			// vertex keeps the texture coordinate it has in the textured list, but the vertex
			// order is reversed. Faces therefore wind clockwise seen from outside, while the
			// normals still point outward.
			OpenGL.glNewList(CubeDisplayLists.MirroredTexturedCubeList, 4864U);
			OpenGL.glBegin(7U);
			OpenGL.glNormal3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 0f, 1f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 0f, 1f);
			OpenGL.glNormal3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(1f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(1f, 1f, 0f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(1f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(1f, 0f, 1f);
			OpenGL.glNormal3f(0f, 0f, -1f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(1f, 1f, 0f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(0f, 1f, 0f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(0f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(1f, 0f, 0f);
			OpenGL.glNormal3f(-1f, 0f, 0f);
			OpenGL.glTexCoord2f(0f, 1f);
			OpenGL.glVertex3f(0f, 1f, 0f);
			OpenGL.glTexCoord2f(1f, 1f);
			OpenGL.glVertex3f(0f, 1f, 1f);
			OpenGL.glTexCoord2f(1f, 0f);
			OpenGL.glVertex3f(0f, 0f, 1f);
			OpenGL.glTexCoord2f(0f, 0f);
			OpenGL.glVertex3f(0f, 0f, 0f);
			OpenGL.glEnd();
			OpenGL.glEndList();
		}

		/// <summary>
		/// List names 1 to 6 are fixed, so no other list in the same context may use them. Changing
		/// a field before CreateAllLists changes where that list is stored.
		/// </summary>
		public static uint SolidCubeList = 1U;

		public static uint BlackCubeList = 2U;

		public static uint WireCubeList = 3U;

		public static uint PlainCubeList = 4U;

		public static uint TexturedCubeList = 5U;

		public static uint MirroredTexturedCubeList = 6U;
	}
}
