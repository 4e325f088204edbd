// Stand-in for the engine's asset bundles (UnityEngine.AssetBundle, from the engine's AssetBundle
// module): any file with content loads as a bundle, and the assets it hands out are the engine
// stand-in's objects for that name, as Resources.Load serves them (a blank placeholder, or the
// object the host registered under the name).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // Null when the data is empty, as for data that is no bundle.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
            {
                return null;
            }
            return new AssetBundle();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load<T>(name);
        }
    }
}
