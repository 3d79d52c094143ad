/*
 * Three-component double vector for orbit geometry, with addition, subtraction, scaling, distance
 * and rotations. RotateX, RotateY and RotateZ each turn it about one axis by radians, the
 * SpecialTest methods apply matrices built from three angles held in a Vec3, and
 * CalculateRotationMatrix with Rotate work through System.Numerics float types.
 */
using System;
using System.Numerics;

namespace OrreryLib
{
    public struct Vec3
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public Vec3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vec3(Vector3 v)
        {
            x = v.X;
            y = v.Y;
            z = v.Z;
        }

        public static Vec3 operator +(Vec3 v1, Vec3 v2) 
        {
            return new Vec3(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
        } 

        public static Vec3 operator -(Vec3 v1, Vec3 v2)
        {
            return new Vec3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
        }

        public static Vec3 operator *(Vec3 v1, float v)
        {
            return new Vec3(v1.x * v, v1.y * v, v1.z * v);
        }

        public double DistanceTo(Vec3 q)
        {
            return Math.Sqrt(Math.Pow(x - q.x, 2) + Math.Pow(y - q.y, 2) + Math.Pow(z - q.z, 2));
        }

        public Vec3 RotateX(double angle)
        {
            // Counter-clockwise about x when viewed from +x: a π/2 turn takes (0,1,0) to (0,0,1).
            return new Vec3(x, Math.Cos(angle) * y - Math.Sin(angle) * z, Math.Sin(angle) * y + Math.Cos(angle) * z);
        }

        public Vec3 RotateY(double angle)
        {
            // A π/2 turn about y takes (1,0,0) to (0,0,-1).
            return new Vec3(Math.Cos(angle) * x + Math.Sin(angle) * z, y, -Math.Sin(angle) * x + Math.Cos(angle) * z);
        }

        public Vec3 RotateZ(double angle)
        {
            // A π/2 turn about z takes (1,0,0) to (0,1,0).
            return new Vec3(Math.Cos(angle) * x - Math.Sin(angle) * y, Math.Sin(angle) * x + Math.Cos(angle) * y, z);
        }

        public Vec3 SpecialTest(Vec3 angles)
        {
            // The x, y and z of angles are read as radians a, b and c; each k is one entry of a
            // 3×3 matrix applied row by row to this vector.
            double a = angles.x, b = angles.y, c = angles.z;

            double k11 = Math.Cos(a) * Math.Cos(b) - Math.Sin(a) * Math.Sin(b) * Math.Cos(c);
            double k12 = Math.Sin(a) * Math.Cos(b) + Math.Cos(a) * Math.Sin(b) * Math.Cos(c);
            double k13 = Math.Sin(b) * Math.Sin(c);

            double k21 = -Math.Cos(a) * Math.Sin(b) - Math.Sin(a) * Math.Cos(b) * Math.Cos(c);
            double k22 = -Math.Sin(a) * Math.Sin(b) + Math.Cos(a) * Math.Cos(b) * Math.Cos(c);
            double k23 = Math.Cos(b) * Math.Sin(c);

            double k31 = Math.Sin(b) * Math.Sin(c);
            double k32 = Math.Cos(b) * -Math.Sin(c);
            double k33 = Math.Cos(c);

            return new Vec3(x * k11 + y * k12 + z * k13,
                            x * k21 + y * k22 + z * k23,
                            x * k31 + y * k32 + z * k33);
        }

        public Vec3 SpecialTest3(Vec3 angles)
        {
            // Uses the same three angles with a different matrix: cos c enters the first two rows,
            // and k31 and k32 carry cos a and sin a.
            double a = angles.x, b = angles.y, c = angles.z;

            double k11 = Math.Cos(a) * Math.Cos(c) * Math.Cos(b) - Math.Sin(a) * Math.Sin(b);
            double k12 = Math.Sin(a) * Math.Cos(c) * Math.Cos(b) + Math.Cos(a) * Math.Sin(b); ;
            double k13 = -Math.Sin(c) * Math.Cos(b);

            double k21 = -Math.Cos(a) * Math.Cos(c) * Math.Sin(b) - Math.Sin(a) * Math.Cos(b);
            double k22 = -Math.Sin(a) * Math.Cos(c) * Math.Sin(b) + Math.Cos(a) * Math.Cos(b);
            double k23 = Math.Sin(c) * Math.Sin(b);

            double k31 = Math.Cos(a) * Math.Sin(c);
            double k32 = Math.Sin(a) * Math.Sin(c);
            double k33 = Math.Cos(c);

            return new Vec3(x * k11 + y * k12 + z * k13,
                            x * k21 + y * k22 + z * k23,
                            x * k31 + y * k32 + z * k33);
        }

        public Vec3 SpecialTest2(Vec3 angles)
        {
            double a = angles.x, b = angles.y, c = angles.z;

            // Each component is scaled by one factor only, the matching first-row entry of
            // SpecialTest's matrix, so components never mix.
            return new Vec3(x * (Math.Cos(a) * Math.Cos(b) - Math.Sin(a) * Math.Sin(b) * Math.Cos(c)),
                            y * (Math.Sin(a) * Math.Cos(b) + Math.Cos(a) * Math.Sin(b) * Math.Cos(c)),
                            z * (Math.Sin(b) * Math.Sin(c)));
        }

        public Matrix4x4 CalculateRotationMatrix()
        {
            Vector3 x = new Vector3(-100f, 0, 0);
            Vector3 v = new Vector3((float)this.x, (float)y, (float)z);

            // Finds the rotation that turns the direction (-1,0,0) onto this vector's direction;
            // after normalising, the length of either input does not matter.
            Vector3 normX = Vector3.Normalize(x);
            Vector3 normV = Vector3.Normalize(v);

            Vector3 rotAxis = Vector3.Cross(normX, normV);
            // Parallel or opposite inputs give a zero cross product, and normalising zero would
            // produce NaN components, so it is left as is.
            if (rotAxis != Vector3.Zero)
                rotAxis = Vector3.Normalize(rotAxis);
            // The angle comes from the dot product of the unit vectors; for (0,1,0) it is π/2,
            // about the axis (0,0,-1).
            float rotAngle = (float)Math.Acos(Vector3.Dot(normX, normV));

            Matrix4x4 rotMat = Matrix4x4.CreateFromAxisAngle(rotAxis, rotAngle);

            return rotMat;
        }

        public Vec3 Rotate(Matrix4x4 m)
        { 
            // Converts through float, so values keep only about seven significant digits.
            return new Vec3(Vector3.Transform(new Vector3((float)x, (float)y, (float)z), m));
        }
    }
}
