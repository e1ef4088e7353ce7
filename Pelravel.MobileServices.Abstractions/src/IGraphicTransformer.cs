/*
 * Image operations driven by TransformSettings. PhotoHelper calls RotateImageAsync on a captured
 * photo's path with IsJpeg set, its default quality and its maximum dimension.
 */
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    public interface IGraphicTransformer
    {
        Task ResizeImageAsync(string filepath, TransformSettings settings);
        Task ResizeImageAsync(string originalFilePath, string newFilePath, TransformSettings settings);
        Task RotateImageAsync(string filepath, TransformSettings settings);
    }
}
