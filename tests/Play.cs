using System.Linq;
using Example;
using UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the example as the program does and reads the game's own objects.</summary>
    internal static class Play
    {
        public static Host Game(int seed = 1)
        {
            var host = new Host(seed);
            Assert.Contains("== scene Game loaded ==", host.Run("play"));
            return host;
        }

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindAnyObjectByType<T>();

        public static ChoiceMono[] Hand() => UnityEngine.Object.FindObjectsByType<ChoiceMono>(UnityEngine.FindObjectsInactive.Exclude, UnityEngine.FindObjectsSortMode.None);

        /// <summary>Reads a serialized field, private ones too.</summary>
        public static T Get<T>(object target, string name) => (T)Build.Field(target, name).GetValue(target);

        public static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}
