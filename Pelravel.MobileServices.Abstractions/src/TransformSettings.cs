/*
 * Holds image transform options: quality, maximum dimension and a JPEG flag.
 */
namespace Pelravel.MobileServices.Abstractions

{
    public class TransformSettings
    {
        public int Quality { get; set; }
        public float MaxDimension { get; set; }
        public bool IsJpeg { get; set; }
    }
}
