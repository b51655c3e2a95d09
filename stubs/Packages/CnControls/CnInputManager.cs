// Stand-in for the CN Controls input manager: the virtual axes that on-screen controls register.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, List<VirtualAxis>> _axes = new Dictionary<string, List<VirtualAxis>>();

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (!_axes.TryGetValue(axis.Name, out List<VirtualAxis> list)) _axes[axis.Name] = list = new List<VirtualAxis>();
            list.Add(axis);
        }

        public static void UnregisterVirtualAxis(VirtualAxis axis)
        {
            if (_axes.TryGetValue(axis.Name, out List<VirtualAxis> list)) list.Remove(axis);
        }

        /// <summary>The value of the first registered axis that is off zero, else 0.</summary>
        public static float GetAxis(string axisName)
        {
            if (_axes.TryGetValue(axisName, out List<VirtualAxis> list))
                foreach (VirtualAxis axis in list)
                    if (axis.Value != 0f) return axis.Value;
            return 0f;
        }
    }
}
