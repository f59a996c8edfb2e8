// Replacement for Unity Standard Assets' CrossPlatformInputManager: named virtual axes that controls
// write (VirtualAxis.Update) and a vehicle reads (GetAxis).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> _axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public string name { get; }
            public float GetValue { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) => GetValue = value;
        }

        public static bool AxisExists(string name) => _axes.ContainsKey(name);
        /// <summary>
        /// A duplicate name overwrites here; Standard Assets logs an error and keeps the first
        /// axis.
        /// </summary>
        public static void RegisterVirtualAxis(VirtualAxis axis) => _axes[axis.name] = axis;
        public static VirtualAxis VirtualAxisReference(string name) => _axes.TryGetValue(name, out VirtualAxis a) ? a : null;
        public static float GetAxis(string name) => _axes.TryGetValue(name, out VirtualAxis a) ? a.GetValue : 0f;
    }
}
