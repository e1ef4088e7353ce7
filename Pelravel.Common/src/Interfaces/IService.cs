namespace Pelravel.Common.Interfaces
{
    /// <summary>
    /// Marks a type that BaseService can hand out as a singleton.
    /// </summary>
    public interface IService
    {
    }
}
