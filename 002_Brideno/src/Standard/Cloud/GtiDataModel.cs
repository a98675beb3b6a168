/*
 * Holds a tool name, Tense, Depth, Time and Status as plain settable properties with no
 * validation.
 */
using System;

namespace Brideno.Standard.Cloud
{
    public class GtiDataModel
    {
        public string ToolName { get; set; }
        public double Tense { get; set; }
        public double Depth { get; set; }
        public DateTime Time { get; set; }
        public string Status { get; set; }
    }
}
