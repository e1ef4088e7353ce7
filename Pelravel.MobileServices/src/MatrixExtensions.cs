/*
 * Builds an Android graphics matrix that rotates by the given number of degrees about the origin.
 */
using Android.Graphics;

namespace Pelravel.MobileServices
{
    public static class MatrixExtensions
    {
        public static Matrix WithRotation(int rotation)
        {
            var mat = new Matrix();
            mat.PostRotate(rotation);
            return mat;
        }

    }
}
