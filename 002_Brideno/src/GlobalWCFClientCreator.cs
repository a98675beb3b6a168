/*
 * Holds one static, settable IWCFClientCreator for the whole process; it is null until some code
 * assigns it.
 */
using Brideno.UpdateService;

namespace Brideno;

public static class GlobalWCFClientCreator
{
    public static IWCFClientCreator Creator { get; set; }
}
