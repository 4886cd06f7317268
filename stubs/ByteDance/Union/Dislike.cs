// Stand-in for the ad SDK's dislike callback types (the ad service cannot be had here).
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
    }

    public sealed class DislikeInteractionCallback
    {
        public readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            this.listener = listener;
        }
    }
}
