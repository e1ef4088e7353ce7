/*
 * Three labor filters; with no explicit values, MyLabor is 0 and so the default.
 */
namespace Forms.ViewModels
{
    public enum LaborFilter
    {
        MyLabor,
        MyCreatedLabor,   
        AllLabor,
    }
}
