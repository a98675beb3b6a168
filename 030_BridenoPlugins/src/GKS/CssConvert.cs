using System;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// Turns a run's recorded stream into the curve file layout of its tool type.
    /// </summary>
    public static class CssConvert
    {
        /// <summary>
        /// The frames of a BaseGKS plug-in are written in its tool's layout already (GetFrame): the
        /// data is handed on as a new stream from its start.
        /// </summary>
        public static void CurveConvert(Type toolType, ref MemoryStream data)
        {
            if (!typeof(BaseGKS).IsAssignableFrom(toolType))
                throw new NotSupportedException(toolType.Name);
            data = new MemoryStream(data.ToArray());
        }
    }
}
