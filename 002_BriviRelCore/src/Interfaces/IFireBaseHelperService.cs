using System.Threading.Tasks;

namespace BriviRel.Core.Interfaces
{
    /// <summary>The device's push-message topics, found through DependencyService.</summary>
    public interface IFireBaseHelperService
    {
        Task SubscribeTopicAsync(string topic);

        void UnSubscribeAll();
    }

    /// <summary>The topics where the device has no push service of its own: kept in memory.</summary>
    public class FireBaseHelperService : IFireBaseHelperService
    {
        public System.Collections.Generic.List<string> Topics { get; } = new System.Collections.Generic.List<string>();

        public Task SubscribeTopicAsync(string topic)
        {
            Topics.Add(topic);
            return Task.CompletedTask;
        }

        public void UnSubscribeAll() => Topics.Clear();
    }
}
