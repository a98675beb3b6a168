/*
 * Empty marker attribute with no members; it only tags members, such as the calibration
 * parameters.
 */
using System;

namespace Brideno.Plugins;

public class CLSItemAttribute : Attribute
{
}
