/*
 * Exposes view state names for phone and tablet layouts (normal, wide, tall, large), plus loading
 * and selected states, and GetNextState, which returns a state string.
 */
namespace Forms.Helpers
{
    public interface IViewStateHandler
    {
        string PhoneNormalDefault { get; }
        string PhoneNormalAlt { get; }
        string PhoneWideDefault { get; }
        string PhoneWideAlt { get; }
        string PhoneTallDefault { get; }
        string PhoneTallAlt { get; }
        /// <summary>
        /// Large layouts pair Default with Secondary, where the other layouts pair Default with
        /// Alt.
        /// </summary>
        string PhoneLargeDefault { get; }
        string PhoneLargeSecondary { get; }

        string TabletNormalDefault { get; }
        string TabletNormalAlt { get; }
        string TabletWideDefault { get; }
        string TabletWideAlt { get; }
        string TabletTallDefault { get; }
        string TabletTallAlt { get; }
        string TabletLargeDefault { get; }
        string TabletLargeSecondary { get; }

        string LoadingState { get; }
        string SelectedState { get; }

        string GetNextState();
    }
}
