// Stand-in for the CsGL OpenGL binding, handing the calls on to Mesa's off-screen OpenGL (libOSMesa), written from the project's calls.
using System;
using System.Runtime.InteropServices;

namespace CsGL.OpenGL
{
    /// <summary>
    /// The OpenGL 1.x entry points the project calls, each handed on to the same-named function of libOSMesa.
    /// A context must be current on the calling thread (see <see cref="OffScreenContext"/>).
    /// </summary>
    public class OpenGL
    {
        /// <summary>
        /// Bound to libOSMesa.so.8, so every call draws only into an OSMesa buffer; CsGL itself
        /// goes to the system OpenGL driver and a window.
        /// </summary>
        internal const string Lib = "libOSMesa.so.8";

        [DllImport(Lib)] public static extern void glNewList(uint list, uint mode);
        [DllImport(Lib)] public static extern void glEndList();
        [DllImport(Lib)] public static extern void glCallList(uint list);
        [DllImport(Lib)] public static extern void glBegin(uint mode);
        [DllImport(Lib)] public static extern void glEnd();
        [DllImport(Lib)] public static extern void glVertex3f(float x, float y, float z);
        [DllImport(Lib)] public static extern void glNormal3f(float nx, float ny, float nz);
        [DllImport(Lib)] public static extern void glTexCoord2f(float s, float t);
        [DllImport(Lib)] public static extern void glColor3f(float red, float green, float blue);
        [DllImport(Lib)] public static extern void glColor3ub(byte red, byte green, byte blue);
        [DllImport(Lib)] public static extern void glTranslatef(float x, float y, float z);
        [DllImport(Lib)] public static extern void glScalef(float x, float y, float z);
        [DllImport(Lib)] public static extern void glRotatef(float angle, float x, float y, float z);
        [DllImport(Lib)] public static extern void glPushMatrix();
        [DllImport(Lib)] public static extern void glPopMatrix();
        [DllImport(Lib)] public static extern void glLoadIdentity();
        [DllImport(Lib)] public static extern void glMatrixMode(uint mode);
        [DllImport(Lib)] public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
        [DllImport(Lib)] public static extern void glViewport(int x, int y, int width, int height);
        [DllImport(Lib)] public static extern void glFrontFace(uint mode);
        [DllImport(Lib)] public static extern void glLineWidth(float width);
        [DllImport(Lib)] public static extern void glEnable(uint cap);
        [DllImport(Lib)] public static extern void glDisable(uint cap);
        [DllImport(Lib)] public static extern void glBindTexture(uint target, uint texture);
        [DllImport(Lib)] public static extern void glTexEnvi(uint target, uint pname, int param);
        [DllImport(Lib)] public static extern void glRasterPos3f(float x, float y, float z);
        [DllImport(Lib)] public static extern void glClearColor(float red, float green, float blue, float alpha);
        [DllImport(Lib)] public static extern void glClear(uint mask);
        [DllImport(Lib)] public static extern void glBlendFunc(uint sfactor, uint dfactor);
        [DllImport(Lib)] public static extern void glFinish();
    }

    /// <summary>
    /// OpenGL constants and the array/pointer taking entry points.
    /// </summary>
    public class GL : OpenGL
    {
        public const uint GL_LINES = 0x0001;
        public const uint GL_QUADS = 0x0007;
        public const uint GL_CW = 0x0900;
        public const uint GL_CCW = 0x0901;
        public const uint GL_MODELVIEW = 0x1700;
        public const uint GL_PROJECTION = 0x1701;
        public const uint GL_CULL_FACE = 0x0B44;
        public const uint GL_DEPTH_TEST = 0x0B71;
        public const uint GL_BLEND = 0x0BE2;
        public const uint GL_TEXTURE_2D = 0x0DE1;
        public const uint GL_UNSIGNED_BYTE = 0x1401;
        public const uint GL_RGBA = 0x1908;
        public const uint GL_SRC_ALPHA = 0x0302;
        public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const uint GL_MODULATE = 0x2100;
        public const uint GL_TEXTURE_ENV_MODE = 0x2200;
        public const uint GL_TEXTURE_ENV = 0x2300;
        public const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
        public const uint GL_COLOR_BUFFER_BIT = 0x00004000;

        [DllImport(Lib)] public static extern void glGenTextures(int n, [In, Out] uint[] textures);
        [DllImport(Lib)] public static extern void glDeleteTextures(int n, uint[] textures);
        [DllImport(Lib)] public static extern void glVertex3fv(float[] v);
        [DllImport(Lib)] public static extern void glDrawPixels(int width, int height, uint format, uint type, byte[] pixels);
        [DllImport(Lib)]
        public static extern void glTexImage2D(uint target, int level, int internalformat, int width, int height, int border,
            uint format, uint type, IntPtr pixels);

        public static void glTexParameteri(uint target, uint pname, uint param)
        {
            glTexParameteriNative(target, pname, (int)param);
        }

        [DllImport(Lib, EntryPoint = "glTexParameteri")]
        private static extern void glTexParameteriNative(uint target, uint pname, int param);
    }
}
